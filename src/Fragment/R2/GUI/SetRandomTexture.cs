/*
 * Gives the sibling UITexture a texture picked at random from Textures, either at Start or on
 * demand from the inspector context menu.
 */
using UnityEngine;

namespace Fragment.R2.GUI
{
    [RequireComponent(typeof(UITexture))]
    public class SetRandomTexture : MonoBehaviour
    {
        public Texture2D[] Textures;

        public UITexture Texture
        {
            get { return GetComponent<UITexture>(); }
        }

        void Start()
        {
            SetRandom();
        }

        [ContextMenu("Set Random")]
        void SetRandom()
        {
            if (Textures == null || Textures.Length == 0)
            {
                return;
            }
            // The int overload of Random.Range excludes its upper bound, so with 3 textures the
            // index is 0, 1 or 2.
            Texture.mainTexture = Textures[Random.Range(0, Textures.Length)];
        }
    }
}
