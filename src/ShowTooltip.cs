/*
 * Shows a tooltip after the pointer rests on the object's collider. OnMouseEnter arms it,
 * OnMouseOver starts a delay coroutine once, and OnMouseExit cancels the delay and hides any
 * tooltip. Null or empty text never starts one.
 */
using System.Collections;
using UnityEngine;

public class ShowTooltip : MonoBehaviour
{
    private string _text;
    private int _maxWidth;
    private int _lineCount;
    private bool _isInitialized;
    private bool _isTooltipShown;

    public virtual void SetTooltip(string text, int maxWidth = 0, int lineCount = 1)
    {
        _text = text;
        _maxWidth = maxWidth;
        _lineCount = lineCount;
    }

    private void OnMouseEnter()
    {
        InitTooltip();
    }

    protected virtual void InitTooltip()
    {
        _isInitialized = true;
    }

    private void OnMouseOver()
    {
        if (_isInitialized && !string.IsNullOrEmpty(_text) && !_isTooltipShown)
        {
            StartCoroutine("ShowTooltipAfterDelay");
        }
    }

    IEnumerator ShowTooltipAfterDelay()
    {
        // Set before the first yield, which StartCoroutine runs at once, so the next OnMouseOver
        // frame does not start a second coroutine; it stays true after showing until the pointer
        // leaves.
        _isTooltipShown = true;
        float time = 0f;
        while (time < GUIHelper.TooltipDelay)
        {
            time += Time.deltaTime;
            yield return null;
        }
        GUIHelper.ShowTooltip(_text, _maxWidth, _lineCount);
    }

    void OnMouseExit()
    {
        _isTooltipShown = false;
        // Stopping by name works because the coroutine was started by its name string.
        StopCoroutine("ShowTooltipAfterDelay");
        GUIHelper.HideTooltip();
    }
}
