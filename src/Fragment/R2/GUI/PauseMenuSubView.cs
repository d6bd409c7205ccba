using UnityEngine;

namespace Fragment.R2.GUI
{
    /// <summary>
    /// A page of the pause menu with an accept button; accepting closes the page.
    /// </summary>
    public abstract class PauseMenuSubView : MonoBehaviour
    {
        public UIButton AcceptButton;

        protected virtual void OnEnable()
        {
            EventDelegate.Add(AcceptButton.onClick, OnAccepted);
        }

        protected virtual void OnAccepted()
        {
            gameObject.SetActive(false);
        }
    }
}
