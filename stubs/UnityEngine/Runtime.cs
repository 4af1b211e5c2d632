// Stand-in of Unity's runtime services: Time (simulated), Debug, Application (scene loads handed to
// the host), Input (set by the host), Screen, PlayerPrefs (kept for the run), Resources (registered
// by the host) and WWW (a real HTTP fetch through HttpClient).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// Unity smooths this value over recent frames; this stub returns the last deltaTime
        /// unchanged.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; internal set; }
        internal static float fixedAccumulator;
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Log("" + message);
        public static void LogWarning(object message) => Host.Log("warning: " + message);
        public static void LogError(object message) => Host.Log("error: " + message);
    }


    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        internal static bool quitRequested;
        public static void LoadLevel(string name) => Engine.pendingScene = name;
        public static AsyncOperation LoadLevelAsync(string name)
        {
            Engine.pendingScene = name;
            return Engine.pendingOperation = new AsyncOperation();
        }
        public static void Quit() => Engine.Quit();
    }

    public enum KeyCode { Tab, Return, Escape, KeypadEnter, LeftShift, LeftControl }

    public enum TouchPhase { Began, Ended }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly HashSet<int> mouseHeld = new HashSet<int>();
        internal static readonly HashSet<int> mouseDown = new HashSet<int>();
        internal static readonly HashSet<int> mouseUp = new HashSet<int>();
        internal static List<Touch> touchList = new List<Touch>();

        public static Vector3 mousePosition { get; internal set; }
        public static bool anyKeyDown => down.Count > 0 || mouseDown.Count > 0;
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        /// <summary>
        /// An axis name that was never set gives 0 in this stub, unlike Unity, which throws
        /// ArgumentException for an axis not set up.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
        public static bool GetMouseButtonDown(int button) => mouseDown.Contains(button);
        public static int touchCount => touchList.Count;
        public static Touch[] touches => touchList.ToArray();
        public static Touch GetTouch(int index) => touchList[index];

        internal static void EndFrame() { down.Clear(); up.Clear(); mouseDown.Clear(); mouseUp.Clear(); }
        internal static void Clear() { EndFrame(); held.Clear(); axes.Clear(); mouseHeld.Clear(); touchList = new List<Touch>(); mousePosition = Vector3.zero; }
    }

    public struct Resolution { public int width; public int height; }

    public static class Screen
    {
        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 720;
        public static bool fullScreen { get; set; }
        public static Resolution currentResolution => new Resolution { width = width, height = height };
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static void SetInt(string key, int value) => values[key] = value;
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        /// <summary>
        /// Save writes nothing in this stub, while Unity writes the preferences to disk.
        /// </summary>
        public static void Save() { }
    }

    public static class Resources
    {
        internal static readonly List<(string path, Object asset)> assets = new List<(string, Object)>();
        /// <summary>
        /// For a path with no registered asset of type T, this stub returns a blank placeholder
        /// when Placeholder.Make can build one, while Unity returns null for a missing resource.
        /// </summary>
        public static T Load<T>(string path) where T : Object =>
            assets.Where(a => a.path == path).Select(a => a.asset).OfType<T>().FirstOrDefault()
            ?? (typeof(T) == typeof(GameObject) || typeof(T) == typeof(Object) ? null : Placeholder.Make<T>(path));
        public static T[] LoadAll<T>(string path) where T : Object =>
            assets.Where(a => a.path == path || a.path.StartsWith(path.TrimEnd('/') + "/")).Select(a => a.asset).OfType<T>().ToArray();
    }

    /// <summary>Missing art (clips, sprites, materials, textures): a blank placeholder of the asked type.</summary>
    internal static class Placeholder
    {
        internal static T Make<T>(string name) where T : Object
        {
            if (typeof(T).IsAbstract || typeof(Component).IsAssignableFrom(typeof(T)) || typeof(T).GetConstructor(Type.EmptyTypes) == null) return null;
            T o = (T)Activator.CreateInstance(typeof(T));
            o.name = name;
            return o;
        }
    }

    public class AssetBundle : Object { }

    public class WWW
    {
        readonly Task<string> request;
        string body, failure;

        public WWW(string url)
        {
            request = Task.Run(async () =>
            {
                try { using var client = new HttpClient(); return await client.GetStringAsync(url); }
                catch (Exception e) { failure = e.Message; return ""; }
            });
        }

        public bool isDone => request.IsCompleted;
        public string text { get { WaitDone(); return body; } }
        /// <summary>Null when the answer came; the failure's message when the request failed or the server refused it.</summary>
        public string error { get { WaitDone(); return failure; } }
        /// <summary>
        /// Each read gives a new, empty AssetBundle whatever was downloaded, while Unity builds the
        /// bundle from the downloaded data.
        /// </summary>
        public AssetBundle assetBundle => new AssetBundle();
        public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url);

        /// <summary>The frame waits for the answer (up to 30 s of real time), so a run is repeatable.</summary>
        internal void WaitDone()
        {
            if (body != null) return;
            request.Wait(TimeSpan.FromSeconds(30));
            body = request.IsCompleted ? request.Result : "";
            if (!request.IsCompleted) failure = "timed out";
        }
    }
}
