using System;
using System.Collections.Generic;
using SaveGameSystem;
using UnityEngine;

namespace Fragment.R2.GUI
{
    /// <summary>
    /// Lists the save slots each time it is shown; in Save mode only the slots that allow a manual
    /// save.
    /// </summary>
    public class SaveListGUIView : MonoBehaviour
    {
        public enum Mode
        {
            Save,
            Load
        }

        public Mode ListMode;

        private readonly List<SaveSlotGUIItem> _items = new List<SaveSlotGUIItem>();

        public event Action<SaveSlotGUIItem> ItemSelected;
        public event Action<SaveSlotGUIItem> ItemDeselected;

        public SaveSlotGUIItem SelectedItem { get; private set; }

        /// <summary>
        /// The slots are made on the first showing and read again on every showing.
        /// </summary>
        private void OnEnable()
        {
            SelectedItem = null;

            if (_items.Count == 0)
            {
                for (int slot = 0; slot < SaveSystem.Manager.NumberOfSlots; slot++)
                {
                    if (ListMode == Mode.Save && !SaveSystem.Manager.IsManualSaveAllowed(slot))
                        continue;

                    var item = new GameObject("Slot " + slot).AddComponent<SaveSlotGUIItem>();
                    item.transform.parent = transform;
                    item.Slot = slot;
                    item.List = this;
                    _items.Add(item);
                }
            }

            foreach (SaveSlotGUIItem item in _items)
                item.RereadHeader();
        }

        public void Select(SaveSlotGUIItem item)
        {
            if (SelectedItem != null && ItemDeselected != null)
                ItemDeselected(SelectedItem);

            SelectedItem = item;

            if (ItemSelected != null)
                ItemSelected(item);
        }
    }
}
