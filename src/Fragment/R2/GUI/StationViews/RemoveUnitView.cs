/*
 * Base for confirmation dialogs that remove a unit. A subclass names the GUI state that shows it
 * through ActivateState. This class shows or hides Panel when the static GUIState events report
 * that state, and both cancel and a successful confirm go back to StationOverview.
 */
using UnityEngine;

namespace Fragment.R2.GUI.StationViews
{
    public abstract class RemoveUnitView : MonoBehaviour
    {
        public UIPanel Panel;
        public UIButton ConfirmButton;
        public UIButton CancelButton;

        public abstract GUIState.Type ActivateState { get; }

        public GUIState.Type DeactivateState
        {
            get { return GUIState.Type.StationOverview; }
        }

        protected virtual void Awake()
        {
            EventDelegate.Add(ConfirmButton.onClick, HandleConfirmButtonOnClick);
            EventDelegate.Add(CancelButton.onClick, HandleCancelButtonOnClick);
            // The events are static, so OnDestroy has to detach these handlers. Otherwise they
            // would still be called after this component is destroyed.
            GUIState.GUIStateActivatedEvent += HandleGUIStateActivatedEvent;
            GUIState.GUIStateDeactivatedEvent += HandleGUIStateDeactivatedEvent;
        }

        

        protected virtual void OnDestroy()
        {
            EventDelegate.Remove(ConfirmButton.onClick, HandleConfirmButtonOnClick);
            EventDelegate.Remove(CancelButton.onClick, HandleCancelButtonOnClick);
            GUIState.GUIStateActivatedEvent -= HandleGUIStateActivatedEvent;
            GUIState.GUIStateDeactivatedEvent -= HandleGUIStateDeactivatedEvent;
        }

        public abstract void HandleConfirmButtonOnClick();

        public virtual void HandleCancelButtonOnClick()
        {
            MonoSingleton<GameStateControl>.Instance.CurrentState.SetStateByType(DeactivateState);
        }

        private void HandleGUIStateActivatedEvent(GUIState.Type stateType, GUIState.GUIStateActivatedDelegate guiStateActivated)
        {
            // Every GUIState activation reaches this handler. Only the one matching this dialog's
            // state shows it.
            if (stateType == ActivateState)
            {
                Panel.gameObject.SetActive(true);
            }
        }

        private void HandleGUIStateDeactivatedEvent(GUIState.Type stateType, GUIState.GUIStateActivatedDelegate guiStateDeactivated)
        {
            if (stateType == ActivateState)
            {
                Panel.gameObject.SetActive(false);
            }
        }
    }
}
