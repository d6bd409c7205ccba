using SaveGameSystem;
using UnityEngine;

namespace Fragment.R2.GUI
{
    /// <summary>
    /// One save slot in a SaveListGUIView; clicking it selects it in its list.
    /// </summary>
    public class SaveSlotGUIItem : MonoBehaviour
    {
        public int Slot;

        public SaveListGUIView List;

        public SaveHeader Header { get; private set; }

        public string Description { get; set; }

        public bool IsEmpty
        {
            get { return Header == null; }
        }

        public void RereadHeader()
        {
            Header = SaveSystem.Manager.GetHeader(Slot);
            UpdateInfo();
        }

        /// <summary>
        /// Shows the saved description again, or the empty-slot text.
        /// </summary>
        public void UpdateInfo()
        {
            Description = Header != null ? Header.Description : LocalizationHelper.Get("SAVELOAD_ITEM_EMPTY");
        }

        private void OnClick()
        {
            List.Select(this);
        }
    }
}
