/*
 * Lists dead staff members as memorial entries. When the window's GUI state activates, it asks
 * Staff for every member whose IsDead is true. It builds one StaffMemorialItem from the prefab
 * under the grid for each member not yet shown, then repositions the grid. Each item copies its
 * member's portrait, rank, type, name, nickname and localized counts into its widgets, and it
 * redraws them on language changes while enabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace Fragment.R2.GUI
{
    public class StaffMemorialItem : MonoBehaviour, ILocalizable
    {
        public UISprite PortraitSprite;
        public UISprite RankSprite;
        public UISprite TypeSprite;
        public UILabel NameLabel;
        public UILabel NicknameLabel;
        public UILabel MissionCountLabel;
        public UILabel VictimsSavedLabel;

        private Staff _targetStaff;
        
        /// <summary>
        /// Assigning a member redraws every sprite and label at once, so a new item needs no
        /// further call to show its data.
        /// </summary>
        public Staff TargetStaff
        {
            get { return _targetStaff; }
            set
            {
                _targetStaff = value;
                UpdateContents();
            }
        }

        protected void OnEnable()
        {
            Language.LanguageChanged += OnLanguageChanged;
        }

        protected void OnDisable()
        {
            Language.LanguageChanged -= OnLanguageChanged;
        }

        public void OnLanguageChanged(LanguageCode code)
        {
            UpdateContents();
        }

        private string CompletedMissionsString
        {
            get { return string.Format(LocalizationHelper.Get("MEMORIALS_VIEW_MISSIONS_COUNT"), TargetStaff.CompletedMissions); }
        }

        private string SavedVictimsString
        {
            get { return string.Format(LocalizationHelper.Get("MEMORIALS_VIEW_SAVED_COUNT"), TargetStaff.SavedVictims); }
        }

        private void UpdateContents()
        {
            // If an item is redrawn by a language change before any member is assigned, it keeps
            // the prefab's contents.
            if(_targetStaff == null)
            {
                return;
            }

            PortraitSprite.spriteName = TargetStaff.GetPortraitSpriteName(GUIHelper.PortraitSize.Medium);
            RankSprite.spriteName = TargetStaff.RankGUIPicture;
            TypeSprite.spriteName = GUIHelper.GetLargeTypeSprite(TargetStaff.Type);
            NameLabel.text = TargetStaff.Name;
            NicknameLabel.text = '"' + TargetStaff.NickName + '"';
            MissionCountLabel.text = CompletedMissionsString;
            VictimsSavedLabel.text = SavedVictimsString;
        }
    }

    public class StaffMemorialsWindow : AnimatedStatefulGUIElement
    {
        public UIGrid ItemParent;
        public StaffMemorialItem ItemPrefab;

        /// <summary>
        /// Maps each staff member to the item already built for it. Repeated activations therefore
        /// add only newly dead members and never duplicate an entry.
        /// </summary>
        private readonly Dictionary<Staff, StaffMemorialItem> _dictionary = new Dictionary<Staff, StaffMemorialItem>();

        [ContextMenu("Show")]
        public void Show()
        {
            MonoSingleton<GameStateControl>.Instance.CurrentState.SetStateByType(GUIState.Type.DeadStaffView);
        }

        public void Hide()
        {
            MonoSingleton<GameStateControl>.Instance.CurrentState.SetStateByType(GUIState.Type.None);
        }

        protected override IEnumerator Activated(GUIState.GUIStateActivatedDelegate afterActivationAction)
        {
            // Items are brought up to date before the base activation runs, so the window opens
            // with the current list.
            UpdateItems();
            return base.Activated(afterActivationAction);
        }

        public void UpdateItems()
        {
            var deadMembers = Staff.GetStaff(member => member.IsDead, int.MaxValue);

            foreach (var deadMember in deadMembers)
            {
                if (!_dictionary.ContainsKey(deadMember))
                {
                    CreateItem(deadMember);
                }
            }
            ItemParent.Reposition();
        }

        private void CreateItem(Staff staffMember)
        {
            // AddChild makes a copy of the prefab under the grid. The component is then read from
            // that copy, not from the prefab.
            var itemObject = NGUITools.AddChild(ItemParent.gameObject, ItemPrefab.gameObject);

            var item = itemObject.GetComponent<StaffMemorialItem>();
            item.TargetStaff = staffMember;
            _dictionary.Add(staffMember, item);
        }
    }
}
