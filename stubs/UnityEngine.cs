// Stand-in for the Unity engine: objects, components and the engine's calls to them, only the
// members that src/, the example and the tests call. Engine.Frame is the player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        public virtual string name { get; set; }

        /// <summary>
        /// Calls OnDisable (when active) and OnDestroy on a GameObject's components and its children's.
        /// </summary>
        public static void Destroy(Object obj) {
            // Unity defers destruction to the end of the frame and also accepts a single
            // component. This stub acts at once and casts to GameObject, so passing a component
            // throws.
            var go = (GameObject)obj;
            var comps = go.ComponentsInChildren().ToList();
            foreach (var c in comps.Where(c => c.gameObject.activeInHierarchy)) Engine.Send(c, "OnDisable");
            foreach (var c in comps.Where(c => c.awoken)) Engine.Send(c, "OnDestroy");
            foreach (var c in comps) Engine.Remove(c);
            go.transform.SetParent(null);
        }
    }

    public class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();

        /// <summary>Every object gets a RectTransform, as under a UI canvas.</summary>
        public GameObject(string name) {
            this.name = name;
            AddComponent<RectTransform>();
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy) Notify(value);
        }

        private void Notify(bool enable) {
            foreach (var c in components.ToList()) {
                if (enable) Engine.Enable(c);
                else Engine.Send(c, "OnDisable");
            }
            foreach (Transform child in transform) {
                if (child.gameObject.activeSelf) child.gameObject.Notify(enable);
            }
        }

        internal IEnumerable<Component> ComponentsInChildren() =>
            components.Concat(transform.children.SelectMany(t => t.gameObject.ComponentsInChildren()));

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>Calls Awake, then OnEnable, when the object is active.</summary>
        public T AddComponent<T>() where T : Component, new() {
            var c = new T { gameObject = this };
            components.Add(c);
            Engine.Add(c);
            if (activeInHierarchy) Engine.Enable(c);
            return c;
        }
    }

    public class Component : Object {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component, IEnumerable {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }

        public void SetParent(Transform newParent) {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        /// <summary>
        /// Matches only a direct child's name, unlike Unity's Find, which also accepts a
        /// slash-separated path.
        /// </summary>
        public Transform Find(string childName) => children.FirstOrDefault(t => t.name == childName);
        public IEnumerator GetEnumerator() => children.GetEnumerator();
    }

    public class RectTransform : Transform {
        public Vector2 anchoredPosition { get; set; }
    }

    public class MonoBehaviour : Component {
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.target == this && i.method == methodName);
    }

    public class SpriteRenderer : Component {
        public Color color { get; set; } = Color.white;
    }

    /// <summary>
    /// The player loop and the engine's calls of the scripts' messages, private ones included.
    /// </summary>
    public static class Engine {
        private static readonly List<Component> live = new List<Component>();
        internal static readonly List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();

        internal static void Add(Component c) => live.Add(c);

        internal static void Remove(Component c) {
            live.Remove(c);
            invokes.RemoveAll(i => i.target == c);
        }

        internal static void Enable(Component c) {
            if (!c.awoken) {
                c.awoken = true;
                Send(c, "Awake");
            }
            Send(c, "OnEnable");
        }

        /// <summary>Advances time by seconds and runs a frame: Start once, Update, then the Invokes due.</summary>
        public static void Frame(float seconds) {
            Time.time += seconds;
            foreach (var c in live.ToList().Where(c => !c.started && c.gameObject.activeInHierarchy)) {
                c.started = true;
                Send(c, "Start");
            }
            foreach (var c in live.ToList().Where(c => live.Contains(c) && c.gameObject.activeInHierarchy)) Send(c, "Update");
            foreach (var i in invokes.Where(i => i.time <= Time.time).ToList()) {
                invokes.Remove(i);
                Send(i.target, i.method);
            }
        }

        /// <summary>What the editor does when a scene is loaded or an inspector value changes.</summary>
        public static void Validate(GameObject go) {
            foreach (var c in go.components) Send(c, "OnValidate");
        }

        internal static void Send(Component c, string message) {
            for (var t = c.GetType(); t != null; t = t.BaseType) {
                var m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null) {
                    m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);
                    return;
                }
            }
        }
    }

    public struct Vector2 {
        public float x, y;
    }

    public struct Color {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f) {
            this.r = r; this.g = g; this.b = b; this.a = a;
        }

        public static Color white => new Color(1f, 1f, 1f);
        public static Color black => new Color(0f, 0f, 0f);
        public static Color gray => new Color(0.5f, 0.5f, 0.5f);
    }

    public struct Color32 {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a) {
            this.r = r; this.g = g; this.b = b; this.a = a;
        }

        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    public static class Application {
        /// <summary>
        /// Always true here, unlike Unity, where it is false in the editor outside play mode.
        /// </summary>
        public static bool isPlaying => true;
    }

    public static class Debug {
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class Mathf {
        public static int FloorToInt(float f) => (int)Math.Floor(f);
    }

    public static class Time {
        public static float time { get; internal set; }
    }

    public class HideInInspector : Attribute { }

    /// <summary>Kept in a file beside the program, so values last from one run to the next.</summary>
    public static class PlayerPrefs {
        private static readonly string PrefsFile = Path.Combine(AppContext.BaseDirectory, "playerprefs.txt");

        private static Dictionary<string, int> Load() => File.Exists(PrefsFile)
            ? File.ReadAllLines(PrefsFile).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => Load().TryGetValue(key, out var v) ? v : defaultValue;

        public static void SetInt(string key, int value) {
            var prefs = Load();
            prefs[key] = value;
            File.WriteAllLines(PrefsFile, prefs.Select(p => p.Key + "=" + p.Value));
        }

        public static void DeleteAll() => File.Delete(PrefsFile);
    }
}
