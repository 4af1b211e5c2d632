// The host API of the engine stand-in (the stand-in's own, not Unity's): run frames in simulated
// time, set input, register resources and build prefabs, hook scene loads, read what the GUI drew,
// play the other network peer, and reset everything between runs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static partial class Host
    {
        /// <summary>Called with a scene's name when Application.LoadLevel takes effect: build what the scene holds.</summary>
        public static Action<string> OnSceneLoad;
        /// <summary>Exceptions thrown by the game's messages and coroutines (Unity logs them and goes on).</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        public static readonly List<string> Logs = new List<string>();
        public static bool EchoLogs;
        public static readonly List<string> ScenesLoaded = new List<string>();

        public const float FrameTime = 1f / 60f;

        public static void Frame(float dt = FrameTime) => Engine.Frame(dt);
        public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }
        public static void Run(float seconds) { float end = Time.time + seconds - 1e-4f; while (Time.time < end) Frame(); }
        /// <summary>Runs frames until the condition holds or the simulated time runs out; tells which.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds = 30f)
        {
            float end = Time.time + maxSeconds;
            while (!condition())
            {
                if (Time.time >= end) return false;
                Frame();
            }
            return true;
        }

        public static void Reset(int seed = 0)
        {
            Engine.Clear();
            Time.time = 0; Time.deltaTime = 0; Time.fixedAccumulator = 0; Time.frameCount = 0;
            PlayerPrefs.values.Clear();
            Resources.assets.Clear();
            Input.Clear();
            GUI.lastLabels.Clear(); GUI.lastButtons.Clear(); GUI.pressButton = -1;
            Network.Reset();
            Application.loadedLevelName = ""; Application.quitRequested = false;
            Screen.SetResolution(1280, 720, false);
            Physics2D.gravity = new Vector2(0, -9.81f);
            OnSceneLoad = null;
            Errors.Clear(); Logs.Clear(); ScenesLoaded.Clear();
            Random.InitState(seed);
        }

        internal static void Report(Exception e)
        {
            Errors.Add(e);
            Log("exception: " + e);
        }

        internal static void Log(string line)
        {
            Logs.Add(line);
            if (EchoLogs) Console.Error.WriteLine(line);
        }

        internal static void SceneLoaded(string scene)
        {
            ScenesLoaded.Add(scene);
            OnSceneLoad?.Invoke(scene);
        }

        public static string LoadedScene => Application.loadedLevelName;
        /// <summary>Loads a scene now, as the player does at its start.</summary>
        public static void LoadScene(string name) { Application.LoadLevel(name); Frame(); }
        public static bool QuitRequested => Application.quitRequested;

        // ---- resources and prefabs ----
        public static void Register(string path, Object asset) => Resources.assets.Add((path, asset));
        /// <summary>Builds a prefab: objects made inside build are assets, out of the scene, with no messages run.</summary>
        public static GameObject Prefab(string name, Action<GameObject> build = null)
        {
            Engine.buildingAssets++;
            try
            {
                var go = new GameObject(name);
                build?.Invoke(go);
                return go;
            }
            finally { Engine.buildingAssets--; }
        }

        // ---- input ----
        public static void PressKey(KeyCode key) { Input.down.Add(key); Input.held.Add(key); }
        public static void ReleaseKey(KeyCode key) { Input.held.Remove(key); Input.up.Add(key); }
        public static void SetAxis(string name, float value) => Input.axes[name] = value;
        public static void SetMouse(Vector3 position) => Input.mousePosition = position;
        public static void MouseButton(int button, bool down)
        {
            if (down) { Input.mouseDown.Add(button); Input.mouseHeld.Add(button); }
            else { Input.mouseHeld.Remove(button); Input.mouseUp.Add(button); }
        }
        public static void SetTouches(params Touch[] touches) => Input.touchList = touches.ToList();

        // ---- GUI ----
        public static IReadOnlyList<string> GuiLabels => GUI.lastLabels;
        public static IReadOnlyList<string> GuiButtons => GUI.lastButtons;
        /// <summary>Presses the index-th GUILayout button of the next OnGUI pass.</summary>
        public static void PressGuiButton(int index) => GUI.pressButton = index;
    }
}
