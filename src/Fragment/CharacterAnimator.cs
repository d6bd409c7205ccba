using UnityEngine;

namespace Fragment
{
    /// <summary>
    /// A character's Animator: its moving speed, fainting and recovering.
    /// </summary>
    public abstract class CharacterAnimator : InWorldObjectAnimator
    {
        #region Constants

        public const string SpeedName = "Speed";
        public const string FaintName = "Faint";

        #endregion

        #region Methods

        protected void SetSpeed(float speed)
        {
            SetFloat(SpeedName, speed);
        }

        protected void Faint()
        {
            SetBool(FaintName, true);
        }

        protected void Recover()
        {
            SetBool(FaintName, false);
        }

        /// <summary>
        /// Back to standing still and conscious.
        /// </summary>
        public virtual void Reset()
        {
            SetSpeed(0f);
            Recover();
        }

        #endregion
    }
}
