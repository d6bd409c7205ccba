/*
 * Builds a confirm/cancel prompt on a new GameObject of its own. Show turns the four localization
 * keys into texts. Callers chain OnAnswerCallOnce to add listeners. Answer passes the chosen
 * response to each listener in the order it was added, then clears the list and destroys the
 * object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fragment.R2.GUI
{
    /// <summary>
    /// A yes/no question on top of the screen. Its buttons answer it; the callbacks hear the answer
    /// once and the prompt closes.
    /// </summary>
    public class ConfirmPrompt : MonoBehaviour
    {
        public enum Response
        {
            Confirm,
            Cancel
        }

        private readonly List<Action<ConfirmPrompt, Response>> _answerCallbacks = new List<Action<ConfirmPrompt, Response>>();

        public string Title { get; private set; }
        public string Text { get; private set; }
        public string ConfirmText { get; private set; }
        public string CancelText { get; private set; }

        /// <summary>
        /// The arguments are localization keys.
        /// </summary>
        public static ConfirmPrompt Show(string titleKey, string textKey, string confirmKey, string cancelKey)
        {
            // The prompt owns its GameObject, which Answer destroys; callers keep only the
            // returned component.
            var prompt = new GameObject("ConfirmPrompt").AddComponent<ConfirmPrompt>();
            prompt.Title = LocalizationHelper.Get(titleKey);
            prompt.Text = LocalizationHelper.Get(textKey);
            prompt.ConfirmText = LocalizationHelper.Get(confirmKey);
            prompt.CancelText = LocalizationHelper.Get(cancelKey);
            return prompt;
        }

        /// <summary>
        /// Returns the prompt itself, so several callbacks can be chained onto the result of Show.
        /// </summary>
        public ConfirmPrompt OnAnswerCallOnce(Action<ConfirmPrompt, Response> callback)
        {
            _answerCallbacks.Add(callback);
            return this;
        }

        public void Answer(Response response)
        {
            // Iterating a copy lets a callback add another callback without changing the list
            // during enumeration. A callback added that way is not called for this answer, and the
            // Clear below drops it.
            foreach (Action<ConfirmPrompt, Response> callback in _answerCallbacks.ToArray())
                callback(this, response);

            // Destroy takes effect only after the current frame's update. Clearing the list first
            // means a second Answer before then calls nothing.
            _answerCallbacks.Clear();
            Destroy(gameObject);
        }
    }
}
