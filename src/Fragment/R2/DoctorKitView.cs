/*
 * Makes a doctor kit object targetable by reusing or adding a ToolTarget that refers to the given
 * mediator.
 */
namespace Fragment.R2
{
    using UnityEngine;

    /// <summary>
    /// View representation of DoctorKitMediator.
    /// </summary>
    public class DoctorKitView : ToolView
    {
        public void InitTarget(DoctorKitMediator mediator)
        {
            var target      = gameObject.GetOrAddComponent<ToolTarget>();
            target.RelatedTool    = mediator;
        }
    }
}
