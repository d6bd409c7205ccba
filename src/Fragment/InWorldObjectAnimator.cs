/*
 * Base for components that drive a Unity Animator on the same object. Awake calls the virtual
 * Init, which fetches the Animator, and subclasses extend Init with their own setup, calling base
 * first so the Animator is ready. Protected helpers then set or read named parameters either
 * directly or through a type-to-parameter-name table, and PlaySound plays a sound group at the
 * Mediator's position.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace Fragment
{
    [RequireComponent(typeof(Animator))]
    public abstract class InWorldObjectAnimator : MonoBehaviour
    {
        #region Properties

        public IMediator Mediator { get; set; }
        private Animator UnityAnimator { get; set; }

        #endregion

        #region Methods

        private void Awake()
        {
            Init();
        }

        private void InitComponents()
        {
            UnityAnimator = GetComponent<Animator>();
        }

        protected virtual void Init()
        {
            InitComponents();
        }

        #region Setters

        /// <summary>
        /// Looks up the parameter name for the given type and sets that bool. It returns true only
        /// when an entry was found, because a failed TryGetValue leaves variableName null, and it
        /// returns false for a null type or table.
        /// </summary>
        protected bool SetBoolVariableFromDictionary(Type toolType, bool value, Dictionary<Type, string> variableDictionary)
        {
            if (toolType == null || variableDictionary == null)
            {
                return false;
            }

            string variableName;
            if (variableDictionary.TryGetValue(toolType, out variableName))
            {
                UnityAnimator.SetBool(variableName, value);
            }
            return variableName != null;
        }

        /// <summary>
        /// Same lookup as above, but fires a trigger instead.
        /// </summary>
        protected bool SetTriggerAnimationFromDictionary(Type toolType, Dictionary<Type, string> variableDictionary)
        {
            if (toolType == null || variableDictionary == null)
            {
                return false;
            }

            string variableName;
            if (variableDictionary.TryGetValue(toolType, out variableName))
            {
                UnityAnimator.SetTrigger(variableName);
            }
            return variableName != null;
        }

        protected void SetBool(string animationName, bool value)
        {
            UnityAnimator.SetBool(animationName, value);
        }

        protected void SetTrigger(string animationName)
        {
            UnityAnimator.SetTrigger(animationName);
        }

        protected void SetFloat(string animationName, float value)
        {
            UnityAnimator.SetFloat(animationName, value);
        }

        #endregion

        #region Getters

        protected bool GetBool(string animationName)
        {
            return UnityAnimator.GetBool(animationName);
        }

        protected float GetFloat(string animationName)
        {
            return UnityAnimator.GetFloat(animationName);
        }

        #endregion

        /// <summary>
        /// Mediator must already be assigned, because its Position places the one-shot 3D sound.
        /// </summary>
        protected void PlaySound(string soundGroupName)
        {
            MasterAudio.PlaySound3DAtVector3AndForget(soundGroupName, Mediator.Position);
        }

        #endregion
    }
}
