// Stand-in for the Unity engine: time, application, resources, prefs, logging, input, camera and the plain components.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => Engine.inFixed ? fixedDeltaTime : Engine.frameDelta;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static float time => (float)Engine.time;
        public static float timeSinceLevelLoad => (float)Engine.levelTime;
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        public static void LoadLevel(string name) => Engine.pendingLevel = name; // applied at the end of the frame
        public static void Quit() => EngineHost.QuitRequested = true;
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1334 by 750, unlike Unity, which reports the real screen or window
        /// size.
        /// </summary>
        public static int width => 1334;
        public static int height => 750;
    }

    public static class Handheld
    {
        // no device spinner here: the host only notes whether it would spin
        public static void StartActivityIndicator() => EngineHost.ActivityIndicatorShown = true;
        public static void StopActivityIndicator() => EngineHost.ActivityIndicatorShown = false;
    }

    public static class Resources
    {
        // Assets the host added; missing art is a blank placeholder, a missing prefab is null.
        public static Object Load(string path, Type type)
        {
            if (Engine.resources.TryGetValue(path, out var found))
                return type.IsInstanceOfType(found) ? found : null;
            // Unity returns null for any path it cannot find; here a missing Sprite, Texture,
            // Texture2D or RuntimeAnimatorController is made, named after the last path segment
            // and cached, so later loads of that path return the same object.
            Object blank = type == typeof(Sprite) ? new Sprite()
                : type == typeof(Texture) || type == typeof(Texture2D) ? new Texture2D(2, 2, TextureFormat.RGBA32, false)
                : type == typeof(RuntimeAnimatorController) ? new RuntimeAnimatorController() : null;
            if (blank is null) return null;
            blank.name = path.Substring(path.LastIndexOf('/') + 1);
            return Engine.resources[path] = blank;
        }
        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new();
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteAll() => values.Clear();
        public static void Save() { } // kept in memory only
    }

    // Writes only when UNITY_LOG=1, so test output stays quiet; callable from any thread.
    public static class Debug
    {
        static readonly object gate = new();
        static readonly bool enabled = Environment.GetEnvironmentVariable("UNITY_LOG") == "1";
        static void Write(string kind, object message)
        {
            if (!enabled) return;
            lock (gate) Console.WriteLine(kind + message);
        }
        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogException(Exception exception) => Write("Exception: ", exception);
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { None = 0, Escape = 27 }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    // Touches and keys the host feeds in, each for one frame.
    public static class Input
    {
        static readonly List<List<Touch>> queued = new();
        static readonly HashSet<KeyCode> queuedKeys = new(), keys = new();
        static Touch[] current = new Touch[0];

        public static int touchCount => current.Length;
        public static Touch[] touches => (Touch[])current.Clone();
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

        internal static void Queue(int framesAhead, Vector2 pos, TouchPhase phase)
        {
            while (queued.Count <= framesAhead) queued.Add(new List<Touch>());
            queued[framesAhead].Add(new Touch { position = pos, phase = phase });
        }
        internal static void QueueKey(KeyCode key) => queuedKeys.Add(key);
        internal static void NextFrame()
        {
            current = queued.Count > 0 ? queued[0].ToArray() : new Touch[0];
            if (queued.Count > 0) queued.RemoveAt(0);
            keys.Clear();
            keys.UnionWith(queuedKeys);
            queuedKeys.Clear();
        }
        internal static void Clear() { queued.Clear(); queuedKeys.Clear(); keys.Clear(); current = new Touch[0]; }
    }

    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void Label(string text) => Engine.labels.Add(text);
        /// <summary>
        /// It is true only when the host queued a click for this exact text, and that click is used
        /// up; Unity returns true when the user clicks the drawn button.
        /// </summary>
        public static bool Button(string text) { Engine.labels.Add(text); return Engine.clicks.Remove(text); }
    }

    // Screen and world map one to one.
    public sealed class Camera : Behaviour
    {
        public static Camera main => Engine.Live().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
        public Vector3 ScreenToWorldPoint(Vector3 position) => new Vector3(position.x, position.y, 0);
        public Ray ScreenPointToRay(Vector3 position) => new Ray(new Vector3(position.x, position.y, 0), Vector3.forward);
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = default; return false; } // no physics
    }

    public class Collider : Component { }
    public class Collider2D : Behaviour { }
    public class CircleCollider2D : Collider2D { }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }
    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public sealed class Sprite : Object { }
    public class Texture : Object { }
    public enum TextureFormat { RGBA32 = 4, DXT1 = 10 }
    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { }
    }
    public sealed class Shader : Object
    {
        /// <summary>
        /// It always gives a new Shader with that name, unlike Unity, which returns null when no
        /// shader of that name exists.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }
    public class RuntimeAnimatorController : Object { }

    // Keeps parameters and the state last played; no state machine runs.
    public sealed class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, object> parameters = new();
        string state; // copied on Instantiate: a clone starts in its prefab's state (the controller's default)
        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => parameters.TryGetValue(name, out var v) && v is int i ? i : 0;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => state = stateName;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        internal AnimatorStateInfo(string state) { this.state = state; }
        public bool IsName(string name) => state != null && (name == state || name == "Base Layer." + state);
    }

    public sealed class Animation : Behaviour
    {
        /// <summary>
        /// It plays nothing and always reports success, unlike Unity, which returns false when no
        /// clip of that name can be played.
        /// </summary>
        public bool Play(string animation) => true;
    }
}
