/*
 * Drives the load screen of the pause menu. The save list is put in load mode, the accept button
 * follows the current selection, and accepting loads the selected slot before the base view
 * handles the acceptance.
 */
namespace Fragment.R2.GUI
{
    public class LoadGameGUIView : PauseMenuSubView
    {
        public SaveListGUIView SaveList;

        protected void Awake()
        {
            SaveList.ListMode = SaveListGUIView.Mode.Load;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            UpdateStatus();

            // Added on every enable and removed on every disable, so one call follows each
            // selection change.
            SaveList.ItemSelected += HandleSelectionChanged;
            SaveList.ItemDeselected += HandleSelectionChanged;
        }

        protected void OnDisable()
        {
            SaveList.ItemSelected -= HandleSelectionChanged;
            SaveList.ItemDeselected -= HandleSelectionChanged;
        }

        void HandleSelectionChanged(SaveSlotGUIItem item)
        {
            UpdateStatus();
        }

        protected override void OnAccepted()
        {
            var selected = SaveList.SelectedItem;
            if (selected != null)
            {
                AppManager.SaveLoadSystem.Load(selected.Slot);
            }

            // Runs even when nothing is selected, so the base acceptance happens with or without a
            // load.
            base.OnAccepted();
        }

        void UpdateStatus()
        {
            // A slot whose Header is null cannot be loaded even when it is selected.
            AcceptButton.isEnabled = SaveList.SelectedItem != null && SaveList.SelectedItem.Header != null;
        }
    }
}
