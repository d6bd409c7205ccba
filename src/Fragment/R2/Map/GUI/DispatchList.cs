/*
 * Shows one grid item for each dispatch and keeps the grid in step with dispatch messages. Start
 * builds items for the dispatches already active, then subscribes to created and removed messages,
 * which add or destroy single items. A dictionary from dispatch to item is shared by the build,
 * add and remove paths and blocks duplicate items. Each change schedules a grid reposition one
 * frame later through a coroutine, and the reposition sorts items by Id according to ItemOrder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Fragment.R2.DispatchSystem;
using Fragment.R2.DispatchSystem.Messages;
using UnityEngine;
using Fragment.Utility.TransformExtensions;

namespace Fragment.R2.Map.GUI
{
    /// <summary>
    /// Represents a list of <see cref="DispatchInfoItem"/> prefabs in scrollable fashion.
    /// </summary>
    public class DispatchList : MonoBehaviour
    {
        #region Fields
        public Sorting ItemOrder;
        public UIGrid ItemGrid;
        public DispatchInfoItem ItemPrefab;

        private ISubscription<DispatchCreatedMessage> _createdSub;
        private ISubscription<DispatchRemovedMessage> _removedSub;
        /// <summary>
        /// Keys are the dispatches shown; the value is the item built for each. CreateItem adds
        /// entries and RemoveItem removes them, so a lookup here tells whether a dispatch already
        /// has an item.
        /// </summary>
        private readonly Dictionary<Dispatch, DispatchInfoItem> _items = new Dictionary<Dispatch, DispatchInfoItem>();
        #endregion

        #region Properties

        private static IEventAggregator Messages
        {
            get { return AppManager.EventAggregator; }
        }

        #endregion

        #region Event Methods

        /// <summary>
        /// Existing dispatches get items before subscribing, and HandleDispatchCreated skips any
        /// dispatch already in the dictionary.
        /// </summary>
        protected void Start()
        {
            CreateItems();
            RegisterMessages();
        }

        /// <summary>
        /// DelayedReposition does nothing while the object is inactive, so reactivation lays out
        /// whatever items were added or removed in the meantime.
        /// </summary>
        protected void OnEnable()
        {
            RepositionNow();
        }

        protected void OnDestroy()
        {
            UnregisterMessages();
        }

        #endregion

        #region Messaging Methods

        // Registers handlers for system events used by this object.
        private void RegisterMessages()
        {
            _createdSub = Messages.Subscribe<DispatchCreatedMessage>(HandleDispatchCreated);
            _removedSub = Messages.Subscribe<DispatchRemovedMessage>(HandleDispatchRemoved);
        }

        // Unregisters handlers for system events used by this object.
        private void UnregisterMessages()
        {
            Messages.UnSubscribe(_createdSub);
            Messages.UnSubscribe(_removedSub);
            // Clearing the fields drops references to subscriptions that no longer deliver
            // messages.
            _createdSub = null;
            _removedSub = null;
        }

        private void HandleDispatchCreated(DispatchCreatedMessage msg)
        {
            // Dictionary.Add in CreateItem throws on a duplicate key, so a repeated creation
            // message for the same dispatch is ignored here.
            if (!_items.ContainsKey(msg.Dispatch))
            {
                CreateItem(msg.Dispatch);
                DelayedReposition();
            }
        }

        private void HandleDispatchRemoved(DispatchRemovedMessage msg)
        {
            // The sound plays only for dispatches whose time has run out; for example
            // RemainingTime -0.5 plays it, while 12 means early removal and stays silent.
            if(msg.Dispatch.RemainingTime <= 0f)
            {
                MasterAudio.PlaySound(SoundNames.GetSoundName(SoundNames.UISoundName.UI_MissionDisappear));
            }

            RemoveItem(msg.Dispatch);
            DelayedReposition();
        }

        #endregion

        #region Private Methods


        // Creates items for all of the active selected dispatches.
        private void CreateItems()
        {
            // Clearing both the dictionary and the grid's children lets CreateItems rebuild from
            // scratch without duplicate keys.
            _items.Clear();
            ItemGrid.transform.ClearAllChildren();
            
            foreach (var dispatch in AppManager.Game.Dispatch.ActiveDispatches)
            {
                CreateItem(dispatch);
            }
            DelayedReposition();
        }

        // Creates an item for the specified dispatch.
        // Returns the created item (or null if failed).
        private DispatchInfoItem CreateItem(Dispatch dispatch)
        {
            // NGUITools.AddChild instantiates the prefab as a child of the grid object, so the
            // grid lays it out on its next reposition.
            var clone = NGUITools.AddChild(ItemGrid.gameObject, ItemPrefab.gameObject);
            if (clone == null)
            {
                Debug.LogError("Failed to instantiate prefab");
                return null;
            }

            var item = clone.GetComponent<DispatchInfoItem>();
            item.TargetDispatch = dispatch;

            // Add throws if the dispatch is already a key; both callers rule that out first.
            _items.Add(dispatch, item);

            return item;
        }

        // Removes the item with the specified dispatch.
        // Does nothing if the item does not exist.
        private void RemoveItem(Dispatch dispatch)
        {
            DispatchInfoItem item;
            if (_items.TryGetValue(dispatch, out item))
            {
                // Unity destroys the object at the end of the frame, and the one-frame delay
                // before repositioning lets the grid lay out without it.
                GameObject.Destroy(item.gameObject);
                _items.Remove(dispatch);
            }
        }

        // Resposition the grid after waiting a certain amount of frames.
        private void DelayedReposition(int delayFrames = 1)
        {
            // StartCoroutine cannot run on an inactive object; in that case OnEnable repositions
            // when the list is shown again.
            if (this.gameObject.activeInHierarchy)
            {
                StartCoroutine(DoDelayedReposition(delayFrames));
            }
        }

        // Reposition the grid after waiting a certain amount of frames.
        private IEnumerator DoDelayedReposition(int delayFrames = 1)
        {
            // Each yield return null waits one frame, so the default of 1 repositions on the next
            // frame.
            for (int i = 0; i < delayFrames; ++i)
            {
                yield return null;
            }

            RepositionNow();
        }
        #endregion

        #region Sorting

        /// <summary>
        /// Specifies the order to layout non-pinned items in the grid.
        /// </summary>
        public enum Sorting
        {
            None,
            NewestOnTop,
            OldestOnTop
        }

        [ContextMenu("Sort Now")]
        void RepositionNow()
        {
            // Custom is set first and changed back to None only when ItemOrder names no order.
            ItemGrid.sorting = UIGrid.Sorting.Custom;
            if (ItemOrder == Sorting.NewestOnTop)
            {
                ItemGrid.onCustomSort = this.SortByIdDescending;
            }
            else if (ItemOrder == Sorting.OldestOnTop)
            {
                ItemGrid.onCustomSort = this.SortByIdAscending;
            }
            else
            {
                ItemGrid.sorting = UIGrid.Sorting.None;
            }
            ItemGrid.Reposition();
        }

        /// <summary>
        /// Reversed comparison: for Ids 3 and 7, comparing 3 with 7 returns 1, so 7 sorts first and
        /// newer, higher Ids go on top. Each grid child must have a DispatchInfoItem.
        /// </summary>
        int SortByIdDescending(Transform left, Transform right)
        {
            var l = left.GetComponent<DispatchInfoItem>();
            var r = right.GetComponent<DispatchInfoItem>();

            if (l.Id < r.Id)
                return 1;
            else if (l.Id > r.Id)
                return -1;
            return 0;
        }

        /// <summary>
        /// Ordinary comparison: for Ids 3 and 7, comparing 3 with 7 returns -1, so 3 sorts first.
        /// </summary>
        int SortByIdAscending(Transform left, Transform right)
        {
            var l = left.GetComponent<DispatchInfoItem>();
            var r = right.GetComponent<DispatchInfoItem>();

            if (l.Id < r.Id)
                return -1;
            else if (l.Id > r.Id)
                return 1;
            return 0;
        }

        #endregion

    }
}
