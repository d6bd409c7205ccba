/*
 * Mediator for the stretcher. Its view gets a StretcherAnimator on top of the plain tool view.
 */
using Fragment.R2;
using UnityEngine;

namespace Fragment
{
    public class StretcherMediator : ToolMediator
    {
        public StretcherMediator(Stretcher model) : base(model)
        {
        }

        /// <summary>
        /// The view gets the stretcher's own animator.
        /// </summary>
        public override bool CreateToolView(Transform parent)
        {
            // The base returns false only when no view object was made; CurrentView is then null,
            // so the animator step is skipped.
            if (!base.CreateToolView(parent))
                return false;

            CurrentView.gameObject.AddComponent<StretcherAnimator>().CurrentStretcher = this;
            return true;
        }
    }
}
