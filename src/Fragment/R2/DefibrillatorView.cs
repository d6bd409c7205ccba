/*
 * Makes a defibrillator object targetable. InitTarget reuses or adds a ToolTarget component and
 * points it at the given mediator.
 */
namespace Fragment.R2
{
    using UnityEngine;

    /// <summary>
    /// View representation of DefibrillatorMediator.
    /// </summary>
    public class DefibrillatorView : ToolView
    {
        public void InitTarget(DefibrillatorMediator mediator)
        {
            var target      = gameObject.GetOrAddComponent<ToolTarget>();
            target.RelatedTool    = mediator;
        }
    }
}
