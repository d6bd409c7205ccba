/*
 * Drives the save screen of the pause menu. A newly selected slot takes its description from the
 * slot last left, or from the new-item key after each enable. Accepting saves at once into an
 * empty slot; for an occupied slot it first asks to confirm the overwrite and saves only on
 * Confirm. A save resets the GUI state and re-reads the slot header, and only then lets the base
 * view finish the acceptance.
 */
namespace Fragment.R2.GUI
{
    public class SaveGameGUIView : PauseMenuSubView
    {
        public SaveListGUIView SaveList;

        private string _currentDescription;

        protected void Awake()
        {
            SaveList.ListMode = SaveListGUIView.Mode.Save;
            SaveList.ItemSelected += HandleItemSelected;
            SaveList.ItemDeselected += HandleItemDeselected;
        }

        void HandleItemDeselected(SaveSlotGUIItem item)
        {
            // Remembered so that the next selected slot inherits this text instead of keeping its
            // own.
            _currentDescription = item.Description;
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            _currentDescription = "SAVELOAD_ITEM_NEW";
            UpdateStatus();
        }


        void HandleItemSelected(SaveSlotGUIItem item)
        {
            item.Description = LocalizationHelper.Get(_currentDescription);
            UpdateStatus();
        }



        protected override void OnAccepted()
        {
            var selected = SaveList.SelectedItem;
            if (selected == null)
            {
                // Returning here skips base.OnAccepted, so the view stays open when nothing is
                // selected.
                return;
            }

            if (selected.IsEmpty)
            {
                DoSave(selected);
            }
            else
            {
                ConfirmPrompt.Show("CONFIRM_SAVE_OVERWRITE_TITLE", "CONFIRM_SAVE_OVERWRITE_TEXT", "OK", "CANCEL")
                    .OnAnswerCallOnce(HandlePromptAnswered);
            }
         
            
        }

        void DoSave(SaveSlotGUIItem selected)
        {
            AppManager.SaveLoadSystem.Save(selected.Description, selected.Slot);

            MonoSingleton<GameStateControl>.Instance.CurrentState.SetStateByType(GUIState.Type.None);

            selected.RereadHeader();
            base.OnAccepted();
        }

        /// <summary>
        /// The selection is read again when the answer arrives, not taken from when the prompt
        /// opened; a Cancel restores the slot's own info through UpdateInfo.
        /// </summary>
        void HandlePromptAnswered(ConfirmPrompt sender, ConfirmPrompt.Response response)
        {
            var selected = SaveList.SelectedItem;
            if (selected != null && response == ConfirmPrompt.Response.Confirm)
            {
                DoSave(selected);
            }
            else if (selected != null)
            {
                selected.UpdateInfo();
            }
        }

        void UpdateStatus()
        {
            AcceptButton.isEnabled = SaveList.SelectedItem != null;
        }
    }
}
