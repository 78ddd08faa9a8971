// Stand-in for the Unity engine: the player loop, scenes, Instantiate/Destroy, and the host part tests drive it with.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static bool QuitRequested { get; internal set; }
        public static bool ActivityIndicatorShown { get; internal set; }
        public static IReadOnlyList<string> GuiLabels => Engine.labels;

        public static void Reset() => Engine.Reset();
        public static void RegisterScene(string name, Action build) => Engine.scenes[name] = build;
        public static void LoadScene(string name) => Engine.Load(name);
        public static GameObject Prefab(string name) => new GameObject(name) { asset = true };
        public static void AddResource(string path, Object asset) => Engine.resources[path] = asset;

        public static void Frame(float dt = 0.02f) => Engine.Frame(dt);
        public static void Run(float seconds)
        {
            for (double t = 0; t < seconds - 1e-6; t += 0.02) Frame();
        }
        // Frames until done() or the limit; sleeps a little each frame so background continuations can finish.
        public static bool RunUntil(Func<bool> done, float maxSeconds = 30)
        {
            for (double t = 0; !done() && t < maxSeconds - 1e-6; t += 0.02) { Frame(); Thread.Sleep(1); }
            return done();
        }

        public static void Tap(Vector2 screenPos) { Input.Queue(0, screenPos, TouchPhase.Began); Input.Queue(1, screenPos, TouchPhase.Ended); }
        public static void PressKey(KeyCode key) => Input.QueueKey(key);
        public static void ClickGuiButton(string text) => Engine.clicks.Add(text);

        public static void TriggerEnter(GameObject a, GameObject b) => Trigger("OnTriggerEnter2D", a, b);
        public static void TriggerStay(GameObject a, GameObject b) => Trigger("OnTriggerStay2D", a, b);
        public static void TriggerExit(GameObject a, GameObject b) => Trigger("OnTriggerExit2D", a, b);
        static void Trigger(string message, GameObject a, GameObject b)
        {
            Collider2D ca = a.GetComponent<Collider2D>() ?? throw new InvalidOperationException(a.name + " has no Collider2D");
            Collider2D cb = b.GetComponent<Collider2D>() ?? throw new InvalidOperationException(b.name + " has no Collider2D");
            a.SendMessage(message, cb, SendMessageOptions.DontRequireReceiver);
            b.SendMessage(message, ca, SendMessageOptions.DontRequireReceiver);
        }
    }

    static class Engine
    {
        internal static readonly List<GameObject> objects = new();
        internal static readonly List<Coroutine> routines = new();
        internal static readonly Dictionary<string, Action> scenes = new();
        internal static readonly Dictionary<string, Object> resources = new();
        internal static readonly List<string> labels = new(), clicks = new();
        static readonly List<(Object obj, double at)> doomed = new();
        internal static double time, levelTime, fixedTime;
        internal static float frameDelta;
        internal static bool inFixed;
        internal static int frame;
        internal static string pendingLevel;

        internal static IEnumerable<GameObject> Live() => objects.Where(g => g.Live);
        internal static List<GameObject> Hierarchy(GameObject g)
        {
            var all = new List<GameObject> { g };
            for (int i = 0; i < all.Count; i++) all.AddRange(all[i].transform.children.Select(c => c.gameObject));
            return all;
        }

        // After activation, reparenting or AddComponent: Awake what became live, stop coroutines of what did not.
        internal static void Refresh(GameObject root)
        {
            foreach (var g in Hierarchy(root))
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToArray())
                    if (!mb.awoken && !mb.destroyed && g.Live) { mb.awoken = true; Messages.Send(mb, "Awake"); }
            foreach (var r in routines) if (r.owner.destroyed || !r.owner.gameObject.Live) r.done = true;
        }

        internal static void Frame(float dt)
        {
            frame++;
            frameDelta = dt * Time.timeScale;
            time += frameDelta;
            levelTime += frameDelta;
            Input.NextFrame();
            fixedTime += frameDelta;
            while (fixedTime >= Time.fixedDeltaTime - 1e-6)
            {
                fixedTime -= Time.fixedDeltaTime;
                inFixed = true;
                try { Call("FixedUpdate"); } finally { inFixed = false; }
            }
            Call("Update");
            Coroutine.StepAll(false);
            labels.Clear();
            Call("OnGUI");
            Coroutine.StepAll(true);
            for (int i = 0; i < doomed.Count; i++)
                if (doomed[i].at <= time + 1e-6) { var o = doomed[i].obj; doomed.RemoveAt(i--); DestroyNow(o); }
            if (pendingLevel != null) Load(pendingLevel);
        }

        static bool Runs(MonoBehaviour mb) => mb.enabled && mb.awoken && !mb.destroyed && mb.gameObject.Live;
        static List<MonoBehaviour> Behaviours() => Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        // Pending Starts first, then the message to every behaviour that has started.
        static void Call(string message)
        {
            var all = Behaviours();
            foreach (var mb in all)
                if (!mb.started && Runs(mb)) { mb.started = true; Messages.Send(mb, "Start"); }
            foreach (var mb in all)
                if (mb.started && Runs(mb)) Messages.Send(mb, message);
        }

        internal static void QueueDestroy(Object o, float t) => doomed.Add((o, time + t));
        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (var c in g.transform.children.ToArray()) DestroyNow(c.gameObject);
                g.transform.SetParent(null);
                foreach (var c in g.components)
                {
                    if (c is MonoBehaviour mb && mb.awoken) Messages.Send(mb, "OnDestroy");
                    c.destroyed = true;
                }
                objects.Remove(g);
            }
            else if (o is Transform) return; // a transform goes with its object
            else if (o is Component c) c.go.components.Remove(c);
            o.destroyed = true;
        }

        // Destroys the scene (all but DontDestroyOnLoad roots and assets), then builds the named one.
        internal static void Load(string name)
        {
            pendingLevel = null;
            foreach (var g in objects.ToArray())
                if (!g.destroyed && g.transform.parent is null && !g.asset && !g.keep) DestroyNow(g);
            Application.loadedLevelName = name;
            levelTime = 0;
            if (scenes.TryGetValue(name, out var build)) build();
            else Debug.Log("Level '" + name + "' is not registered: the scene is empty");
        }

        internal static void Reset()
        {
            foreach (var g in objects.ToArray()) DestroyNow(g);
            routines.Clear(); doomed.Clear(); scenes.Clear(); resources.Clear(); labels.Clear(); clicks.Clear();
            PlayerPrefs.DeleteAll();
            Input.Clear();
            EngineHost.QuitRequested = false;
            EngineHost.ActivityIndicatorShown = false;
            time = levelTime = fixedTime = 0; frameDelta = 0; frame = 0; pendingLevel = null;
            Time.timeScale = 1; Time.fixedDeltaTime = 0.02f;
            Application.loadedLevelName = "";
        }

        // Instantiate: deep copy of the hierarchy; serialized fields copied, references inside the copy remapped.
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? (original as Component)?.gameObject;
            if (src is null) { var copy = original.Copy(); copy.name = original.name + "(Clone)"; return copy; }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var root = CopyTree(src, null, map);
            root.name = src.name + "(Clone)";
            root.transform.localPosition = position ?? src.transform.position;
            if (rotation.HasValue) root.transform.eulerAngles = rotation.Value.eulerAngles;
            foreach (var pair in map.ToArray())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
            Refresh(root);
            return map[original];
        }

        static GameObject CopyTree(GameObject s, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(s.name) { tag = s.tag, activeSelf = s.activeSelf };
            map[s] = g;
            map[s.transform] = g.transform;
            g.transform.SetParent(parent);
            g.transform.localPosition = s.transform.localPosition;
            g.transform.localScale = s.transform.localScale;
            g.transform.eulerAngles = s.transform.eulerAngles;
            foreach (var c in s.components)
                if (!(c is Transform)) { var n = (Component)Activator.CreateInstance(c.GetType(), true); g.Attach(n); map[c] = n; }
            foreach (var child in s.transform.children) CopyTree(child.gameObject, g.transform, map);
            return g;
        }

        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly engine = typeof(Object).Assembly;

        // Unity serializes public fields of serializable types (engine components: their own state).
        static void CopyFields(object s, object d, Dictionary<Object, Object> map)
        {
            for (var t = s.GetType(); t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                    if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && (f.IsPublic || t.Assembly == engine) && Serializable(f.FieldType))
                        f.SetValue(d, CopyValue(f.GetValue(s), map));
        }

        static bool Serializable(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || (t.IsValueType && t.Assembly == engine)
            || (t.IsArray && t.GetArrayRank() == 1 && Serializable(t.GetElementType()))
            || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]))
            || (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !t.IsAbstract);

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var c) ? c : o;
                case Array a:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                    return na;
                case IList l:
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in l) nl.Add(CopyValue(x, map));
                    return nl;
                case string _: return v;
                default:
                    if (v.GetType().IsValueType) return v;
                    var n = Activator.CreateInstance(v.GetType(), true);
                    CopyFields(v, n, map);
                    return n;
            }
        }
    }
}
