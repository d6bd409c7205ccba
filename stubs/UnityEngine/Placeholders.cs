// Stand-in for the Unity engine (4.x API), not the engine itself: plain placeholders for rendering,
// textures, sound, cameras, gizmos, animators and physics that keep the values given. Raycasts test the bounds of
// enabled colliders; a camera casts rays through a simple perspective.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public abstract class PropertyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : PropertyAttribute
    {
        /// <summary>
        /// min and max are dropped here; Unity keeps them in public fields of those names.
        /// </summary>
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : PropertyAttribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string name)
        {
        }
    }

    /// <summary>AddComponent adds the required components first when the object lacks them.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type m_Type0;

        /// <summary>
        /// Takes a single type here; Unity's attribute also has constructors for two and three
        /// types.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    public static class StaticBatchingUtility
    {
        /// <summary>Not Unity API: the roots combined so far, for the host to see.</summary>
        public static readonly List<GameObject> Combined = new List<GameObject>();

        /// <summary>
        /// Only records the root here; Unity combines the meshes under it into static batches.
        /// </summary>
        public static void Combine(GameObject staticBatchingRoot)
        {
            Combined.Add(staticBatchingRoot);
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();

        public Material() { }

        public Material(Material source)
        {
            mainTexture = source.mainTexture;
            color = source.color;
            foreach (KeyValuePair<string, Color> pair in source._colors)
                _colors[pair.Key] = pair.Value;
        }

        public Texture mainTexture { get; set; }
        public Color color { get; set; } = Color.white;

        public void SetColor(string propertyName, Color value) { _colors[propertyName] = value; }

        public Color GetColor(string propertyName)
        {
            Color value;
            return _colors.TryGetValue(propertyName, out value) ? value : default(Color);
        }
    }

    /// <summary>Nothing is drawn here; the text is kept.</summary>
    public class TextMesh : Component
    {
        public string text { get; set; }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        readonly Color[] _pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            _pixels = new Color[width * height];
        }

        public void SetPixel(int x, int y, Color color) { _pixels[y * width + x] = color; }
        /// <summary>
        /// The coordinates index the array directly here, so a point outside the texture reads the
        /// wrong pixel or throws; Unity clamps or repeats it by the texture's wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) { return _pixels[y * width + x]; }

        /// <summary>
        /// Does nothing here; in Unity it uploads the pixels that were set to the graphics card.
        /// </summary>
        public void Apply()
        {
        }
    }

    /// <summary>Bounds are a box of the given size round the object's position, scaled with it.</summary>
    public class Renderer : Component
    {
        Material _material;

        public bool enabled { get; set; } = true;
        public bool castShadows { get; set; } = true;
        public Material sharedMaterial { get; set; }
        public Vector3 size = Vector3.one;

        /// <summary>Reading it gives this renderer its own copy of the shared material.</summary>
        public Material material
        {
            get
            {
                if (_material == null && sharedMaterial != null)
                    _material = new Material(sharedMaterial);
                return _material;
            }
            set { _material = sharedMaterial = value; }
        }

        public Bounds bounds { get { return new Bounds(transform.position, Vector3.Scale(size, transform.lossyScale)); } }
    }

    /// <summary>A box of the given size round its center in the object's space.</summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); } }
    }

    public class GUITexture : Behaviour
    {
        public Texture texture { get; set; }
        public Rect pixelInset { get; set; }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public float volume { get; set; } = 1f;
        public bool mute { get; set; }
        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true here, with or without a clip; in Unity it turns false when the clip
        /// ends.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
        }
    }

    public class ParticleSystem : Component
    {
        public float playbackSpeed { get; set; } = 1f;
        public float startSize { get; set; } = 1f;
        public float startSpeed { get; set; } = 5f;
        public float emissionRate { get; set; } = 10f;
        public Color startColor { get; set; } = Color.white;
        public bool enableEmission { get; set; } = true;

        /// <summary>
        /// Starts nothing here; Unity begins emitting particles.
        /// </summary>
        public void Play()
        {
        }
    }

    public class MovieTexture : Texture
    {
        public AudioClip audioClip { get; set; }
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true here; in Unity it turns false when a movie that does not loop ends.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
        }
    }

    /// <summary>A request that completes at once; a texture from it is a blank placeholder.</summary>
    public class WWW
    {
        public WWW(string url)
        {
            this.url = url;
        }

        public string url { get; private set; }
        public bool isDone { get { return true; } }
        public Texture2D texture { get { return new Texture2D(2, 2); } }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get { return Engine.FindObjects(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); }
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            float scale = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) / (Screen.height * 0.5f);
            var direction = new Vector3((position.x - Screen.width * 0.5f) * scale, (position.y - Screen.height * 0.5f) * scale, 1f);
            // The ray starts at the camera's position here; Unity starts it on the near clip
            // plane.
            return new Ray(transform.position, transform.TransformDirection(direction));
        }

        /// <summary>The point on the ray through that screen position at depth position.z.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Ray ray = ScreenPointToRay(position);
            float along = Vector3.Dot(ray.direction, transform.forward);
            return ray.GetPoint(along > 1e-6f ? position.z / along : position.z);
        }
    }

    /// <summary>Nothing is drawn here; the colour is kept.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
        {
            hit = new RaycastHit { distance = float.PositiveInfinity };
            foreach (Collider collider in Engine.FindObjects(typeof(Collider)).Cast<Collider>())
            {
                float d;
                if (collider.enabled && (layerMask & (1 << collider.gameObject.layer)) != 0
                    && collider.bounds.IntersectRay(ray, out d) && d <= distance && d < hit.distance)
                    hit = new RaycastHit { collider = collider, distance = d, point = ray.GetPoint(d) };
            }
            return hit.collider != null;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
        {
            RaycastHit hit;
            return Raycast(new Ray(origin, direction), out hit, distance, layerMask);
        }
    }

    public static class LayerMask
    {
        static readonly string[] Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Wall", "Building", "Door" };

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(Names, layerName);
        }
    }

    /// <summary>Plays nothing; keeps the parameters set. A trigger stays set, as a bool.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
        readonly Dictionary<string, float> _floats = new Dictionary<string, float>();

        public void SetBool(string name, bool value) { _bools[name] = value; }
        public bool GetBool(string name) { bool value; return _bools.TryGetValue(name, out value) && value; }
        public void SetTrigger(string name) { _bools[name] = true; }
        public void SetFloat(string name, float value) { _floats[name] = value; }
        public float GetFloat(string name) { float value; return _floats.TryGetValue(name, out value) ? value : 0f; }
    }
}
