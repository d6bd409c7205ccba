/*
 * Makes the inherited SetBool public so other code can switch any named Animator bool, including
 * the five numbered Anim parameters declared here, on or off.
 */
using UnityEngine;

namespace Fragment
{
    public class StationStaffAnimator : InWorldObjectAnimator
    {
        #region Constants

        public const string AnimName1 = "Anim1";
        public const string AnimName2 = "Anim2";
        public const string AnimName3 = "Anim3";
        public const string AnimName4 = "Anim4";
        public const string AnimName5 = "Anim5";

        #endregion

        #region Methods

        public void SetAnimation(string name, bool value)
        {
            SetBool(name, value);
        }

        #endregion
    }
}
