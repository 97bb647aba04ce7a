// Stand-in for the Unity engine's player loop. The host calls Engine.Step() once a frame;
// Engine runs the lifecycle messages (Awake, OnEnable, Start, FixedUpdate, Update,
// OnAnimatorIK beside an enabled Animator, LateUpdate, OnDisable, OnDestroy), coroutines, Invoke,
// deferred Destroy and scene loads.
// Exceptions thrown by game code are logged and the frame goes on, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
        static int loading;
        static string pendingScene;

        /// <summary>Length of one frame in real seconds.</summary>
        public static float FrameLength = 0.02f;
        /// <summary>Builds the named scene's objects (set by the host).</summary>
        public static Action<string> SceneBuilder;
        /// <summary>Called before each frame's updates, to set the frame's input (set by the host).</summary>
        public static Action BeforeFrame;
        /// <summary>Exceptions thrown by game code, in order, since the last Reset.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        public static string ActiveScene { get; private set; } = "";

        /// <summary>Destroys every object and clears the loop, as a fresh player start.</summary>
        public static void Reset()
        {
            foreach (var go in Objects.ToArray()) DestroyNow(go);
            Objects.Clear(); behaviours.Clear(); toDestroy.Clear(); Errors.Clear();
            loading = 0; pendingScene = null; ActiveScene = "";
            Time.Reset(); Input.Reset();
        }

        // ---- scene building: objects made between BeginLoad and EndLoad wake together ----
        public static void BeginLoad() { loading++; }
        public static void EndLoad()
        {
            if (--loading > 0) return;
            foreach (var go in Objects.ToArray())
                if (go.transform.parent == null && go.activeInHierarchy) Wake(go);
        }

        public static void LoadScene(string name)
        {
            ActiveScene = name;
            foreach (var go in Objects.ToArray())
                if (go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
            BeginLoad();
            try { SceneBuilder?.Invoke(name); }
            finally { EndLoad(); }
        }
        internal static void RequestScene(string name) { pendingScene = name; }

        /// <summary>Every live object, active or not, for the host.</summary>
        public static GameObject[] AllObjects { get { return Objects.Where(g => !g.destroyed).ToArray(); } }
        internal static IEnumerable<GameObject> Roots() { return Objects.Where(g => g.transform.parent == null && !g.destroyed).ToArray(); }

        internal static void Register(GameObject go) { Objects.Add(go); }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            if (loading == 0 && c.gameObject.activeInHierarchy) WakeComponent(c);
        }

        static void Wake(GameObject go)
        {
            foreach (var c in go.components.ToArray()) WakeComponent(c);
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Wake(child.gameObject);
        }

        static void WakeComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is Behaviour b)
            {
                if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
                if (b.enabled && !b.isEnabledState && !b.destroyed && b.gameObject.activeInHierarchy) { b.isEnabledState = true; Call(b, "OnEnable"); }
            }
            else c.Woken();
        }

        static void Sleep(GameObject go)
        {
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Sleep(child.gameObject);
            foreach (var c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb) mb.StopAllCoroutinesInternal();
                if (c is Behaviour b && b.isEnabledState) { b.isEnabledState = false; Call(b, "OnDisable"); }
                c.Slept();
            }
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.activeSelfValue == value) return;
            bool was = go.activeInHierarchy;
            go.activeSelfValue = value;
            if (loading > 0) return;
            bool now = go.activeInHierarchy;
            if (!was && now) Wake(go);
            else if (was && !now) Sleep(go);
        }

        internal static void HierarchyChanged(GameObject go, bool wasActive)
        {
            if (loading > 0) return;
            bool now = go.activeInHierarchy;
            if (!wasActive && now) Wake(go);
            else if (wasActive && !now) Sleep(go);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (loading > 0 || !b.gameObject.activeInHierarchy || !b.awoken) return;
            if (b.enabled && !b.isEnabledState) { b.isEnabledState = true; Call(b, "OnEnable"); }
            else if (!b.enabled && b.isEnabledState) { b.isEnabledState = false; Call(b, "OnDisable"); }
        }

        // ---- messages found by name at any access level ----
        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
        internal static MethodInfo[] Methods(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            var list = new List<MethodInfo>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsAbstract && !list.Any(x => x.GetBaseDefinition() == m.GetBaseDefinition())) list.Add(m);
            return methods[(type, name)] = list.ToArray();
        }

        internal static bool Call(Component c, string name, object arg = null, bool hasArg = false)
        {
            var ms = Methods(c.GetType(), name);
            if (ms.Length == 0) return false;
            var m = ms.FirstOrDefault(x => x.GetParameters().Length == (hasArg ? 1 : 0)) ?? ms[0];
            var ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { hasArg ? arg : (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            try
            {
                var r = m.Invoke(c, args);
                if (r is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { LogException(ex.InnerException); }
            catch (ArgumentException ex) { LogException(ex); }
            return true;
        }

        public static void LogException(Exception ex)
        {
            Errors.Add(ex);
            Debug.LogException(ex);
        }

        internal static bool SendMessage(GameObject go, string name, object value, bool hasArg, bool require)
        {
            bool any = false;
            if (go.activeInHierarchy)
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour && !c.destroyed && Call(c, name, value, hasArg)) any = true;
            if (!any && require) Debug.LogError("SendMessage " + name + " has no receiver!");
            return any;
        }

        // ---- the frame ----
        public static void Step()
        {
            Time.Advance(FrameLength);
            BeforeFrame?.Invoke();
            foreach (var b in behaviours.ToArray())
                if (!b.started && Live(b)) { b.started = true; Call(b, "Start"); }
            // FixedUpdate runs exactly once per frame whenever time runs. In Unity it runs zero or
            // more times per frame, to keep a fixed timestep.
            if (Time.timeScale > 0)
                foreach (var b in behaviours.ToArray()) if (b.started && Live(b)) Call(b, "FixedUpdate");
            foreach (var b in behaviours.ToArray()) if (b.started && Live(b)) Call(b, "Update");
            foreach (var b in behaviours.ToArray()) if (!b.destroyed) b.RunInvokes();
            foreach (var b in behaviours.ToArray()) if (!b.destroyed) b.RunCoroutines(false);
            // the animation pass: the IK callback of the scripts beside an enabled Animator
            foreach (var b in behaviours.ToArray())
                if (b.started && Live(b) && Methods(b.GetType(), "OnAnimatorIK").Length > 0)
                {
                    var animator = b.GetComponent<Animator>();
                    // Called on layer 0 for any script beside an enabled Animator. In Unity it is
                    // called only for layers whose IK pass is enabled in the controller.
                    if (animator != null && animator.enabled) Call(b, "OnAnimatorIK", 0, true);
                }
            foreach (var b in behaviours.ToArray()) if (b.started && Live(b)) Call(b, "LateUpdate");
            foreach (var b in behaviours.ToArray()) if (!b.destroyed) b.RunCoroutines(true);
            FlushDestroy();
            if (pendingScene != null) { var s = pendingScene; pendingScene = null; LoadScene(s); }
            Input.EndFrame();
        }

        static bool Live(Behaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        /// <summary>Runs frames for the given real seconds.</summary>
        public static void Run(float seconds)
        {
            int n = Math.Max(1, (int)Math.Round(seconds / FrameLength));
            for (int i = 0; i < n; i++) Step();
        }

        // ---- Destroy ----
        internal static void Destroy(Object obj, float t)
        {
            if (obj is null || obj.destroyed) return;
            toDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        static void FlushDestroy()
        {
            var due = toDestroy.Where(p => p.Value <= Time.time).ToList();
            toDestroy.RemoveAll(p => p.Value <= Time.time);
            foreach (var p in due) DestroyNow(p.Key);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Sleep(go);
                DestroyTree(go);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb) mb.StopAllCoroutinesInternal();
                if (c is Behaviour b && b.isEnabledState) { b.isEnabledState = false; Call(b, "OnDisable"); }
                if (c is Behaviour bb && bb.awoken) Call(c, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                if (c is MonoBehaviour m2) behaviours.Remove(m2);
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else obj.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (var child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            foreach (var c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb) mb.StopAllCoroutinesInternal();
                if (c is Behaviour b && b.awoken) Call(c, "OnDestroy");
            }
            foreach (var c in go.components) { c.destroyed = true; if (c is MonoBehaviour m) behaviours.Remove(m); }
            go.destroyed = true;
            Objects.Remove(go);
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original is Component oc ? oc.gameObject : original as GameObject;
            if (src == null) return Serialization.CloneAsset(original);
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            BeginLoad();
            GameObject copy;
            try
            {
                copy = CopyTree(src, map);
                copy.name = src.name + "(Clone)";
                if (parent != null) copy.transform.SetParent(parent, false);
                if (position.HasValue) copy.transform.position = position.Value;
                if (rotation.HasValue) copy.transform.rotation = rotation.Value;
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component from && !(from is Transform)) Serialization.CopyFields(from, (Component)pair.Value, map);
            }
            finally { loading--; }
            if (loading == 0 && copy.activeInHierarchy) Wake(copy);
            return original is Component ? (Object)map[original] : copy;
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            go.tag = src.tag; go.layer = src.layer; go.activeSelfValue = src.activeSelfValue;
            map[src] = go; map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            if (src.transform is RectTransform sr) { var dr = (RectTransform)go.transform; dr.sizeDelta = sr.sizeDelta; dr.anchoredPosition = sr.anchoredPosition; }
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.Attach(go);
                go.components.Add(n);
                if (n is MonoBehaviour mb) behaviours.Add(mb);
                if (c is Behaviour b) ((Behaviour)n).SetEnabledSilently(b.enabled);
                map[c] = n;
            }
            foreach (var child in src.transform.children)
            {
                var cc = CopyTree(child.gameObject, map);
                cc.transform.parentValue = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }
    }

    public partial class Component
    {
        internal virtual void Woken() { }
        internal virtual void Slept() { }
    }
}
