using UnityEngine;

namespace Fragment.R2.GUI
{
    /// <summary>
    /// The pause menu that holds the save and load pages: it shows the page whose GUI state is
    /// activated and hides it when that state is deactivated.
    /// </summary>
    public class PauseMenu : MonoBehaviour
    {
        public SaveGameGUIView SaveGamePage;
        public LoadGameGUIView LoadGamePage;

        protected void Awake()
        {
            // The GUI state events are static, so they reach the menu while its pages are hidden.
            GUIState.GUIStateActivatedEvent += HandleGUIStateActivated;
            GUIState.GUIStateDeactivatedEvent += HandleGUIStateDeactivated;
        }

        protected void OnDestroy()
        {
            GUIState.GUIStateActivatedEvent -= HandleGUIStateActivated;
            GUIState.GUIStateDeactivatedEvent -= HandleGUIStateDeactivated;
        }

        private void HandleGUIStateActivated(GUIState.Type stateType, GUIState.GUIStateActivatedDelegate activated)
        {
            SetPageShown(stateType, true, activated);
        }

        private void HandleGUIStateDeactivated(GUIState.Type stateType, GUIState.GUIStateActivatedDelegate deactivated)
        {
            SetPageShown(stateType, false, deactivated);
        }

        private void SetPageShown(GUIState.Type stateType, bool shown, GUIState.GUIStateActivatedDelegate continuation)
        {
            PauseMenuSubView page = null;
            if (stateType == GUIState.Type.SaveGame)
            {
                page = SaveGamePage;
            }
            else if (stateType == GUIState.Type.LoadGame)
            {
                page = LoadGamePage;
            }

            if (page != null)
            {
                page.gameObject.SetActive(shown);
                continuation();
            }
        }
    }
}
