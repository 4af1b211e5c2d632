// Stand-in of the Unity player loop: the scene's objects, the messages found by name, the life cycle,
// coroutines, Invoke, Instantiate's cloning, Destroy at the end of the frame and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public class WaitForEndOfFrame : YieldInstruction { }
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Progress jumps from 0 to 1 when the load finishes, unlike Unity, where progress rises
        /// while the scene loads.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingOn;
        internal float resumeAt;
        internal bool done;
    }

    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float due, float repeat)> invokes = new List<(MonoBehaviour, string, float, float)>();
        static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static int buildingAssets;
        internal static string pendingScene;
        internal static AsyncOperation pendingOperation;

        internal static void Register(GameObject go) { if (!go.isAsset) objects.Add(go); }
        internal static IEnumerable<GameObject> Live() => objects.Where(g => !g.destroyed).ToList();
        internal static IEnumerable<Object> FindAll(Type type) =>
            typeof(GameObject).IsAssignableFrom(type) ? Live().Where(g => g.activeInHierarchy) :
            Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components)   // disabled components too, as in Unity
                  .Where(c => !c.destroyed && type.IsInstanceOfType(c)).Cast<Object>();

        internal static void Walk(Transform t, Action<Transform> action)
        {
            action(t);
            foreach (Transform c in t.children.ToList()) Walk(c, action);
        }

        internal static void MarkAsset(GameObject go) => Walk(go.transform, t => { t.gameObject.isAsset = true; objects.Remove(t.gameObject); });

        // ---- messages ----
        internal static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[(type, name)] = m;
        }

        internal static object Invoke(MonoBehaviour b, string name, object arg)
        {
            MethodInfo m = Find(b.GetType(), name);
            if (m == null) return null;
            object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
            try { return m.Invoke(b, args); }
            catch (TargetInvocationException e) { Host.Report(e.InnerException); return null; }
        }

        /// <summary>Calls a message by name; an IEnumerator answer runs as a coroutine. False when there is no such method.</summary>
        internal static bool Call(MonoBehaviour b, string name, object arg = null)
        {
            if (Find(b.GetType(), name) == null) return false;
            if (Invoke(b, name, arg) is IEnumerator e) StartCoroutine(b, e);
            return true;
        }

        // ---- life cycle ----
        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour b) || b.awakeDone) return;
            b.awakeDone = true;
            c.gameObject.awoken = true;
            Call(b, "Awake");
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) EnableChanged(b, true);
        }

        internal static void EnableChanged(MonoBehaviour b, bool on)
        {
            if (on)
            {
                Call(b, "OnEnable");
                if (!b.startDone && !b.startQueued) { b.startQueued = true; startQueue.Add(b); }
            }
            else Call(b, "OnDisable");
        }

        internal static void ActivationChanged(GameObject go, bool on)
        {
            if (go.isAsset) return;
            Walk(go.transform, t =>
            {
                GameObject g = t.gameObject;
                if (on && !g.activeInHierarchy || !on && !WasActive(g, go)) return;
                if (!on && !g.awoken) return;
                g.awoken = true;
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (b.destroyed) continue;
                    if (on && !b.awakeDone) { Wake(b); continue; }
                    if (b.enabled && b.awakeDone) EnableChanged(b, on);
                }
                if (!on) coroutines.RemoveAll(c => c.owner.gameObject == g);
            });
        }

        static bool WasActive(GameObject g, GameObject top)
        {
            for (Transform t = g.transform; t != null && t.gameObject != top; t = t.parentRef) if (!t.gameObject.activeSelfFlag) return false;
            return true;
        }

        static void RunStarts()
        {
            while (startQueue.Count > 0)
            {
                List<MonoBehaviour> batch = startQueue.ToList();
                startQueue.Clear();
                foreach (MonoBehaviour b in batch)
                {
                    b.startQueued = false;
                    if (b.startDone || b.destroyed || !b.isActiveAndEnabled) continue;
                    b.startDone = true;
                    Call(b, "Start");
                }
            }
        }

        static void Broadcast(string message)
        {
            foreach (GameObject g in objects.ToList())
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
                    if (!b.destroyed && b.startDone && b.isActiveAndEnabled) Call(b, message);
            }
        }

        internal static void BroadcastAll(string message, object arg = null)
        {
            foreach (GameObject g in objects.ToList())
                if (!g.destroyed && g.activeInHierarchy)
                    foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
                        if (!b.destroyed && b.enabled) Call(b, message, arg);
        }

        // ---- the frame ----
        internal static void Frame(float dt)
        {
            if (Application.quitRequested) return;   // the player has exited
            Time.deltaTime = dt;
            Time.frameCount++;
            Network.FinishConnect();
            RunStarts();
            Time.fixedAccumulator += dt;
            // There is no limit on fixed steps per frame, unlike Unity, where
            // Time.maximumDeltaTime caps the time a long frame hands to them.
            while (Time.fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                Time.fixedAccumulator -= Time.fixedDeltaTime;
                float saved = Time.deltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
                Time.deltaTime = saved;
            }
            Time.time += dt;
            RunStarts();
            Broadcast("Update");
            RunInvokes();
            StepCoroutines(false);
            Broadcast("LateUpdate");
            GUI.BeginPass();
            // OnGUI runs once per frame here, unlike Unity, which calls it once per GUI event,
            // such as layout and repaint.
            Broadcast("OnGUI");
            GUI.EndPass();
            StepCoroutines(true);
            Input.EndFrame();
            RunDestroys();
            if (pendingScene != null) LoadScene();
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner };
            if (routine == null) { c.done = true; return c; }
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            switch (c.waitingOn)
            {
                case WaitForEndOfFrame _: return endOfFrame;
                case WaitForSeconds _: return !endOfFrame && Time.time >= c.resumeAt - 1e-5f;
                case WWW w: w.WaitDone(); return !endOfFrame;
                case AsyncOperation op: return !endOfFrame && op.isDone;
                case Coroutine inner: return !endOfFrame && inner.done;
                default: return !endOfFrame;
            }
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done) continue;
                if (c.owner.destroyed) { c.done = true; coroutines.Remove(c); continue; }
                if (Ready(c, endOfFrame)) Advance(c);
            }
        }

        static void Advance(Coroutine c)
        {
            while (c.stack.Count > 0)
            {
                bool more;
                try { more = c.stack.Peek().MoveNext(); }
                catch (Exception e) { Host.Report(e); more = false; c.stack.Clear(); break; }
                if (!more) { c.stack.Pop(); continue; }
                object y = c.stack.Peek().Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.waitingOn = y;
                if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
                return;
            }
            c.done = true;
            coroutines.Remove(c);
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour b, string method, float time, float repeat) => invokes.Add((b, method, Time.time + time, repeat));
        internal static void CancelInvoke(MonoBehaviour b, string method) => invokes.RemoveAll(i => i.owner == b && (method == null || i.method == method));

        static void RunInvokes()
        {
            while (true)
            {
                int idx = invokes.FindIndex(i => i.due <= Time.time + 1e-5f);
                if (idx < 0) return;
                var inv = invokes[idx];
                invokes.RemoveAt(idx);
                if (inv.owner.destroyed) continue;
                if (inv.repeat > 0) invokes.Add((inv.owner, inv.method, inv.due + inv.repeat, inv.repeat));
                Call(inv.owner, inv.method);
            }
        }

        // ---- Destroy ----
        internal static void Destroy(Object obj, float t)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject g && g.isAsset || obj is Component c && c.gameObject.isAsset) return;
            obj.destroyPending = true;
            destroyQueue.Add((obj, Time.time + t));
        }

        static void RunDestroys()
        {
            foreach (var d in destroyQueue.Where(d => d.at <= Time.time + 1e-5f).ToList())
            {
                destroyQueue.Remove(d);
                DestroyNow(d.obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                bool active = go.activeInHierarchy;
                foreach (Component c in go.components.ToList()) DestroyComponent(c, active);
                go.destroyed = true;
                go.transform.parentRef?.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                DestroyComponent(c, c.gameObject.activeInHierarchy);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour b && b.awakeDone && !c.gameObject.isAsset)
            {
                if (active && b.enabled) Call(b, "OnDisable");
                Call(b, "OnDestroy");
            }
            c.destroyed = true;
            coroutines.RemoveAll(x => x.owner == c);
            invokes.RemoveAll(x => x.owner == c);
        }

        // ---- scenes ----
        static void LoadScene()
        {
            string scene = pendingScene;
            pendingScene = null;
            foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(g);
            Application.loadedLevelName = scene;
            Host.SceneLoaded(scene);
            if (pendingOperation != null) { pendingOperation.isDone = true; pendingOperation = null; }
            Broadcast("OnLevelWasLoaded");
        }

        internal static void Quit()
        {
            BroadcastAll("OnApplicationQuit");
            Application.quitRequested = true;
        }

        internal static void Clear()
        {
            foreach (GameObject g in objects.ToList()) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
            objects.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); startQueue.Clear();
            pendingScene = null; pendingOperation = null; buildingAssets = 0;
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Vector3? pos, Quaternion? rot, Transform parent)
        {
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType());
                CopyFields(so, copy, new Dictionary<Object, Object>());
                copy.name = so.name + "(Clone)";
                return copy;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component src) CopyFields(src, pair.Value, map);
            Transform t = clone.transform;
            if (parent != null) t.SetParent(parent, false);
            if (pos.HasValue) t.position = pos.Value;
            if (rot.HasValue) t.rotation = rot.Value;
            if (!clone.isAsset && clone.activeInHierarchy)
                Walk(t, x =>
                {
                    if (!x.gameObject.activeInHierarchy) return;
                    x.gameObject.awoken = true;
                    foreach (Component c in x.gameObject.components.ToList()) if (!c.destroyed) Wake(c);
                });
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : null);
            go.tag = src.tag; go.layer = src.layer; go.activeSelfFlag = src.activeSelfFlag;
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (Component c in src.components.Skip(1).Where(c => !c.destroyed))
            {
                Component n = (Component)Activator.CreateInstance(c.GetType());
                n.gameObjectRef = go;
                go.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in src.transform.children.Where(c => !c.destroyed))
            {
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform.parentRef = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && Serializable(f.FieldType))
                        yield return f;
        }

        static bool Serializable(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) ||
            t.IsArray && t.GetArrayRank() == 1 && Serializable(t.GetElementType()) ||
            t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]) ||
            (t.IsValueType || t.IsClass) && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t) && t.Namespace != "System" && (t.IsDefined(typeof(SerializableAttribute)) || t.Namespace == "UnityEngine");

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (FieldInfo f in SerializedFields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map, depth));
            if (src is Component) FillSerialized(dst, depth);
        }

        static object CopyValue(object v, Type type, Dictionary<Object, Object> map, int depth)
        {
            if (v == null || type.IsPrimitive || type.IsEnum || v is string) return v;
            if (v is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (v is Array a)
            {
                Array n = Array.CreateInstance(type.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), type.GetElementType(), map, depth), i);
                return n;
            }
            if (v is IList list && type.IsGenericType)
            {
                var n = (IList)Activator.CreateInstance(type);
                foreach (object e in list) n.Add(CopyValue(e, type.GetGenericArguments()[0], map, depth));
                return n;
            }
            // Past seven levels of nesting, the same object is kept rather than copied, unlike
            // Unity, whose serializer stops at ten levels.
            if (type.IsValueType || depth > 7) return v;
            object copy = Activator.CreateInstance(v.GetType());
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }

        /// <summary>Unity's serializer leaves no serialized string, list, array or serializable class null.</summary>
        internal static void FillSerialized(object target, int depth = 0)
        {
            if (depth > 7) return;
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                if (f.GetValue(target) != null || typeof(Object).IsAssignableFrom(f.FieldType) || f.FieldType.IsValueType) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(target, "");
                else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType) f.SetValue(target, Activator.CreateInstance(t));
                else if (t.GetConstructor(Type.EmptyTypes) != null && !t.IsAbstract)
                {
                    object v = Activator.CreateInstance(t);
                    f.SetValue(target, v);
                    FillSerialized(v, depth + 1);
                }
            }
        }
    }
}
