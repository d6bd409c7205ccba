/*
 * Makes a first-aid kit object targetable by reusing or adding a ToolTarget that refers to the
 * given mediator.
 */
namespace Fragment.R2
{
    using UnityEngine;

    /// <summary>
    /// View representation of MedKitMediator.
    /// </summary>
    public class MedKitView : ToolView
    {
        public void InitTarget(MedKitMediator mediator)
        {
            var target      = gameObject.GetOrAddComponent<ToolTarget>();
            target.RelatedTool    = mediator;
        }
    }
}
