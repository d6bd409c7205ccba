using System.Collections;
using UnityEngine;

/// <summary>
/// A GUI element shown only while its GUI state is active. It hides itself when it wakes, shows
/// itself when the state is activated and hides again when the state is deactivated; each change
/// runs as a coroutine that subclasses extend and that ends by handing the state change on.
/// </summary>
public abstract class AnimatedStatefulGUIElement : MonoBehaviour
{
    public GUIState.Type State;

    protected virtual void Awake()
    {
        // The GUI state events are static, so they reach the element while it is hidden.
        GUIState.GUIStateActivatedEvent += HandleGUIStateActivated;
        GUIState.GUIStateDeactivatedEvent += HandleGUIStateDeactivated;
        gameObject.SetActive(false);
    }

    protected virtual void OnDestroy()
    {
        GUIState.GUIStateActivatedEvent -= HandleGUIStateActivated;
        GUIState.GUIStateDeactivatedEvent -= HandleGUIStateDeactivated;
    }

    protected virtual IEnumerator Activated(GUIState.GUIStateActivatedDelegate afterActivationAction)
    {
        afterActivationAction();
        yield break;
    }

    protected virtual IEnumerator Deactivated(GUIState.GUIStateActivatedDelegate afterDeactivationAction)
    {
        gameObject.SetActive(false);
        afterDeactivationAction();
        yield break;
    }

    private void HandleGUIStateActivated(GUIState.Type stateType, GUIState.GUIStateActivatedDelegate activated)
    {
        if (stateType == State)
        {
            // A coroutine runs only on an active object, so the element is shown first.
            gameObject.SetActive(true);
            StartCoroutine(Activated(activated));
        }
    }

    private void HandleGUIStateDeactivated(GUIState.Type stateType, GUIState.GUIStateActivatedDelegate deactivated)
    {
        if (stateType == State && gameObject.activeInHierarchy)
        {
            StartCoroutine(Deactivated(deactivated));
        }
    }
}
