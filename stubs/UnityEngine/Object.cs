// Stand-in for the Unity engine: Object, Component, Behaviour, MonoBehaviour and the message dispatch.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }
        public override string ToString() => name + " (" + GetType().Name + ")";

        // A destroyed object compares equal to null and converts to false, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        public static void Destroy(Object obj, float t = 0f) { if (!(obj is null)) Engine.QueueDestroy(obj, t); }
        public static void DontDestroyOnLoad(Object target)
        {
            // The object is flagged whether or not it is a root; Unity honours DontDestroyOnLoad
            // only for root objects and warns for any other.
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (!(go is null)) go.keep = true;
        }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, null);
        public static Object[] FindObjectsOfType(Type type) =>
            Engine.Live().SelectMany(g => g.components.Cast<Object>().Prepend(g)).Where(type.IsInstanceOfType).ToArray();
        internal Object Copy() => (Object)MemberwiseClone();
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Coroutine.Start(this, routine);
        public static void print(object message) => Debug.Log(message);
    }

    // Finds messages by name on the most derived type (private ones too), walking up to the first declaration.
    static class Messages
    {
        static readonly Dictionary<(Type, string), (MethodInfo m, int n)[]> cache = new();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static (MethodInfo m, int n)[] Find(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out var found)) return found;
            found = Array.Empty<(MethodInfo, int)>();
            for (var t = type; t != null && t.Assembly != typeof(Object).Assembly && found.Length == 0; t = t.BaseType)
                found = t.GetMethods(Flags).Where(m => m.Name == name).Select(m => (m, m.GetParameters().Length)).ToArray();
            return cache[(type, name)] = found;
        }

        // Calls the message on mb; false when mb has no method of that name. A returned IEnumerator runs as a coroutine.
        internal static bool Send(MonoBehaviour mb, string name, object arg = null)
        {
            var ms = Find(mb.GetType(), name);
            if (ms.Length == 0) return false;
            int want = arg == null ? 0 : 1;
            var pick = ms.FirstOrDefault(x => x.n == want);
            if (pick.m == null) pick = ms.FirstOrDefault(x => x.n <= 1);
            if (pick.m == null) { Debug.LogError("Failed to call " + name + " on " + mb + ": wrong parameter count"); return true; }
            try
            {
                if (pick.m.Invoke(mb, pick.n == 0 ? null : new[] { arg }) is IEnumerator e) mb.StartCoroutine(e);
            }
            catch (Exception ex) { Debug.LogException(ex is TargetInvocationException t ? t.InnerException : ex); }
            return true;
        }
    }
}
