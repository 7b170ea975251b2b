// Stand-in for the Unity engine (UnityEngine): objects, components and behaviours, plain maths and
// colours, time and player preferences, with no rendering. EngineLoop does what the engine does each
// frame: Awake and Start once, then Update, on every live behaviour.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        internal bool destroyed;

        /// <summary>
        /// Only this conversion treats a destroyed object as gone. Here == null stays a plain
        /// reference test, unlike Unity, whose == also reports a destroyed object as null.
        /// </summary>
        public static implicit operator bool(Object obj) { return obj != null && !obj.destroyed; }

        /// <summary>
        /// This marks the object and its components destroyed at once, whereas Unity waits until
        /// the current frame's updates are over.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj == null) return;
            obj.destroyed = true;
            if (obj is GameObject go)
                foreach (Component c in go.components) c.destroyed = true;
        }

        /// <summary>
        /// This stub also returns components on inactive objects, which Unity skips by default.
        /// Only components are searched here, never GameObjects.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            return EngineLoop.Live.OfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return EngineLoop.Live.OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject() : this("GameObject") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
        }

        public Transform transform { get; }

        public GameObject gameObject => this;

        public bool activeSelf => active;

        public void SetActive(bool value) { active = value; }

        public T AddComponent<T>() where T : Component
        {
            // Awake waits for the next EngineLoop.Step here, whereas Unity calls it during
            // AddComponent on an active object.
            T component = (T)Activator.CreateInstance(typeof(T), true);
            component.gameObject = this;
            component.name = name;
            components.Add(component);
            EngineLoop.Add(component);
            return component;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject?.transform;

        public T GetComponent<T>() { return gameObject == null ? default : gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>Runs the routine through to its end at once: the stand-in has no frames between its steps.</summary>
        public void StartCoroutine(System.Collections.IEnumerator routine) { while (routine.MoveNext()) { } }

        /// <summary>Nothing to stop: a routine has run to its end when started.</summary>
        public void StopAllCoroutines() { }
    }

    public class Transform : Component
    {
        /// <summary>
        /// These are separate plain fields, so one never follows the other. Because position is a
        /// field, position.x can be assigned in place, which Unity's property does not allow.
        /// </summary>
        public Vector3 position;
        public Vector3 localPosition;
        public Vector3 eulerAngles;

        public void Rotate(float x, float y, float z) { eulerAngles += new Vector3(x, y, z); }

        public int siblingIndex;

        public void SetSiblingIndex(int index) { siblingIndex = index; }
    }

    public class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }

        public Vector2 sizeDelta;

        public Rect rect => new Rect(0f, 0f, sizeDelta.x, sizeDelta.y);

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            if (axis == Axis.Horizontal) sizeDelta.x = size; else sizeDelta.y = size;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public override bool Equals(object obj) { return obj is Vector3 v && v == this; }
        public override int GetHashCode() { return HashCode.Combine(x, y, z); }
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color white => new Color(1f, 1f, 1f);
        public static Color yellow => new Color(1f, 0.92f, 0.016f);

        public override string ToString() { return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")"; }
    }

    public static class Mathf
    {
        public static float Min(float a, float b) { return a < b ? a : b; }
        public static int Min(int a, int b) { return a < b ? a : b; }
        public static float Max(float a, float b) { return a > b ? a : b; }
        public static int Max(int a, int b) { return a > b ? a : b; }
        public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
    }

    public static class Random
    {
        /// <summary>
        /// With a fixed seed, every run draws the same sequence, unlike Unity, which seeds itself
        /// differently each launch.
        /// </summary>
        static readonly System.Random rnd = new System.Random(1);

        /// <summary>A float from min to max, both included; an int from min to max, max excluded.</summary>
        public static float Range(float min, float max) { return min + (float)rnd.NextDouble() * (max - min); }
        public static int Range(int min, int max) { return max <= min ? min : rnd.Next(min, max); }
    }

    public static class Time
    {
        /// <summary>
        /// This is a fixed step: each Step adds 1/60 to Time.time, whereas Unity measures every
        /// frame.
        /// </summary>
        public static float deltaTime = 1f / 60f;
        public static float time;
        public static float timeScale = 1f;
        public static int frameCount;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> strings = new Dictionary<string, string>();

        public static string GetString(string key, string defaultValue = "") { return strings.TryGetValue(key, out string v) ? v : defaultValue; }
        public static void SetString(string key, string value) { strings[key] = value; }
    }

    /// <summary>
    /// The engine's frame: Awake then Start once on each live behaviour, then Update on each enabled
    /// one on an active object, each through its own method as the engine finds it by name.
    /// </summary>
    public static class EngineLoop
    {
        static readonly List<Component> live = new List<Component>();

        public static IEnumerable<Component> Live => live.Where(c => !c.destroyed);

        internal static void Add(Component c) { live.Add(c); }

        /// <summary>Unloads every object and sets time back to zero.</summary>
        public static void Reset()
        {
            foreach (Component c in live) c.destroyed = true;
            live.Clear();
            Time.time = 0f;
            Time.timeScale = 1f;
            Time.frameCount = 0;
        }

        public static void Step()
        {
            live.RemoveAll(c => c.destroyed);
            foreach (MonoBehaviour b in live.OfType<MonoBehaviour>().ToArray())
            {
                // Awake runs here even on an inactive object, unlike Unity, which waits until the
                // object is active.
                if (b.awoken) continue;
                b.awoken = true;
                Send(b, "Awake");
            }
            foreach (MonoBehaviour b in live.OfType<MonoBehaviour>().ToArray())
            {
                if (b.started || !Runs(b)) continue;
                b.started = true;
                Send(b, "Start");
            }
            foreach (MonoBehaviour b in live.OfType<MonoBehaviour>().ToArray())
                if (Runs(b)) Send(b, "Update");
            Time.time += Time.deltaTime;
            Time.frameCount++;
        }

        static bool Runs(MonoBehaviour b) { return !b.destroyed && b.enabled && (b.gameObject == null || b.gameObject.activeSelf); }

        /// <summary>Calls the behaviour's own message method (public or not, declared anywhere up its types) if it has one.</summary>
        public static void Send(Component c, string message)
        {
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m == null) continue;
                try { m.Invoke(c, null); }
                catch (TargetInvocationException ex) { Console.WriteLine("[engine] " + t.Name + "." + message + ": " + ex.InnerException); }
                return;
            }
        }
    }
}
