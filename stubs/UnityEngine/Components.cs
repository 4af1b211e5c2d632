// Stand-in of Unity's built-in components and assets: Camera, renderers, materials, sprites and
// textures (real pixels), meshes, audio, Animator and Canvas. They keep their state so the game's
// code and a test can read it; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Rendering
{
    public enum ReflectionProbeUsage { Off, BlendProbes }
    public enum ShadowCastingMode { Off, On }
}

namespace UnityEngine
{
    using UnityEngine.Rendering;

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public bool orthographic = true;
        public float nearClipPlane = 0.3f;
        public Color backgroundColor;

        public static Camera main => Engine.Live().Where(g => g.activeInHierarchy && g.tag == "MainCamera")
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        float HalfWidth => orthographicSize * Screen.width / Screen.height;
        /// <summary>
        /// The camera is always treated as orthographic, and its rotation is ignored, unlike Unity,
        /// which uses the camera's real projection.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 p) =>
            transform.position + new Vector3((p.x * 2 - 1) * HalfWidth, (p.y * 2 - 1) * orthographicSize, p.z);
        public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));
    }

    public class Material : Object
    {
        [SerializeField] Color colorValue = Color.white;
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public Material() { }
        public Material(Material source)
        {
            name = source.name; colorValue = source.colorValue;
            foreach (var f in source.floats) floats[f.Key] = f.Value;
            foreach (var o in source.offsets) offsets[o.Key] = o.Value;
        }

        public Color color { get => colorValue; set => colorValue = value; }
        public void SetFloat(string propertyName, float value) => floats[propertyName] = value;
        public float GetFloat(string propertyName) => floats.TryGetValue(propertyName, out float v) ? v : 0f;
        public void SetTextureOffset(string propertyName, Vector2 offset) => offsets[propertyName] = offset;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        Material instance;
        public int sortingOrder;
        public bool useLightProbes = true;
        public ReflectionProbeUsage reflectionProbeUsage = ReflectionProbeUsage.BlendProbes;
        public ShadowCastingMode shadowCastingMode = ShadowCastingMode.On;
        public bool receiveShadows = true;

        /// <summary>As in Unity, the renderer's own copy of its shared material, made on first use.</summary>
        public Material material
        {
            get => instance ??= sharedMaterial != null ? new Material(sharedMaterial) : new Material { name = "Default-Material" };
            set { sharedMaterial = value; instance = value; }
        }
        /// <summary>
        /// There is one material slot only: get gives a one-element array and set keeps the first
        /// entry, unlike Unity, which keeps every entry.
        /// </summary>
        public Material[] materials { get => new[] { material }; set => material = value.FirstOrDefault(); }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position)
        {
            // An index past the end grows the array, unlike Unity, where an index at or above
            // positionCount is an error.
            if (index >= positions.Length) Array.Resize(ref positions, index + 1);
            positions[index] = position;
        }
    }

    public class TrailRenderer : Renderer
    {
        public float time = 5f;
    }


    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        /// <summary>
        /// This gives the shared mesh itself, unlike Unity, which gives the filter its own copy on
        /// first use.
        /// </summary>
        public Mesh mesh { get => sharedMesh ??= new Mesh(); set => sharedMesh = value; }
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
        public TextureWrapMode wrapMode = TextureWrapMode.Repeat;
    }

    public enum TextureWrapMode { Repeat, Clamp }

    /// <summary>A texture with real pixels; coordinates outside it repeat or clamp by its wrap mode, as in Unity.</summary>
    public class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = Enumerable.Repeat(new Color(1, 1, 1, 1), width * height).ToArray(); }

        int Index(int x, int y)
        {
            if (wrapMode == TextureWrapMode.Clamp) { x = Mathf.Clamp(x, 0, width - 1); y = Mathf.Clamp(y, 0, height - 1); }
            else { x = ((x % width) + width) % width; y = ((y % height) + height) % height; }
            return y * width + x;
        }
        public Color GetPixel(int x, int y) => pixels[Index(x, y)];
        public void SetPixel(int x, int y, Color color) => pixels[Index(x, y)] = color;
        public Color[] GetPixels() => (Color[])pixels.Clone();
        public void SetPixels(Color[] colors)
        {
            if (colors.Length != pixels.Length) throw new ArgumentException("the colours do not fill the texture");
            pixels = (Color[])colors.Clone();
        }
        /// <summary>
        /// Apply does nothing here, since there is no GPU copy, unlike Unity, which uploads the
        /// pixel changes.
        /// </summary>
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        /// <summary>
        /// Rect and pivot are ignored, unlike Unity, where they set the sprite's area and origin.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, name = texture?.name ?? "" };
    }

    public class AudioClip : Object
    {
        public float length = 1f;
    }

    /// <summary>Keeps what was played: after Play the source reports isPlaying for the clip's nominal length.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public float minDistance = 1f;
        public float time;
        internal float playingUntil = -1f;
        /// <summary>Every clip played on this source, in order (the stand-in's own record).</summary>
        public readonly List<AudioClip> played = new List<AudioClip>();

        public bool isPlaying => enabled && gameObject.activeInHierarchy && (loop && playingUntil >= 0 || Time.time < playingUntil);
        public void Play()
        {
            played.Add(clip);
            playingUntil = Time.time + (clip != null ? clip.length : 0f);
        }
        public void Stop() => playingUntil = -1f;
        public void PlayOneShot(AudioClip oneShot) { played.Add(oneShot); }
    }


    /// <summary>Keeps the parameters set on it; it plays nothing.</summary>
    public class Animator : Behaviour
    {
        public float speed = 1f;
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public readonly List<string> triggers = new List<string>();
        public void SetBool(string name, bool value) => parameters[name] = value;
        /// <summary>
        /// The trigger stays true and is never reset, unlike Unity, where a transition consumes it.
        /// </summary>
        public void SetTrigger(string name) { triggers.Add(name); parameters[name] = true; }
    }


    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }
}

// Namespaces the game names only in `using` directives.
namespace UnityEngine.SocialPlatforms { public interface ISocialPlatform { } }
namespace UnityEngine.SceneManagement { public static class SceneManager { } }
