/*
 * Keeps post-effect components on this GameObject matching each PostEffect's IsEnabled flag,
 * applying every effect on enable and then following StatusChanged until disabled.
 */
using UnityEngine;

namespace Fragment.R2
{
    public class PostEffectStatusManager : MonoBehaviour
    {
        void OnEnable()
        {
            PostEffect.StatusChanged += UpdateEffectStatus;
            SetEffects();
        }

        void OnDisable()
        {
            // The event is static, so the handler is unhooked to stop a disabled manager reacting.
            PostEffect.StatusChanged -= UpdateEffectStatus;
        }

        private void UpdateEffectStatus(PostEffect postEffect)
        {
            // Effects whose type isn't attached here, or isn't a MonoBehaviour, are skipped.
            var behavior = GetComponent(postEffect.EffectType) as MonoBehaviour;
            if(behavior != null)
                behavior.enabled = postEffect.IsEnabled;
        }

        public void SetEffects()
        {
            foreach(var effect in GraphicsController.PostEffects)
                UpdateEffectStatus(effect);
        }
    }
}
