// Stand-in for the Unity engine: a plain replacement that lets the game's scripts run without Unity.
// It holds only the members that src/, the other stand-ins and the example call. Engine plays game
// time in fixed steps, delivers the bus's trigger contacts and loads scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        // A destroyed object counts as null, as in the engine.
        public static bool operator ==(Object a, Object b) { return Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true; }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return Alive(o); }
        public override bool Equals(object o) { return base.Equals(o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static void Destroy(Object o) {
            if (!o) return;
            o.destroyed = true;
            if (o is GameObject g) {
                Engine.objects.Remove(g);
                foreach (Component c in g.components) {
                    c.destroyed = true;
                    Engine.Call(c, "OnDisable");
                }
            }
            else if (o is Component c) {
                c.gameObject.components.Remove(c);
                Engine.Call(c, "OnDisable");
            }
        }

        public static void DontDestroyOnLoad(Object o) {
            ((GameObject)o).kept = true;
        }

        public static T FindObjectOfType<T>() where T : Object {
            return Engine.objects.Where(g => g.activeSelf).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public string tag;
        public Transform transform;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name) {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public void SetActive(bool value) { activeSelf = value; }

        // Creates the component even through a private constructor, then calls Awake and OnEnable at once.
        public T AddComponent<T>() where T : Component {
            T c = (T)Activator.CreateInstance(typeof(T), true);
            c.gameObject = this;
            components.Add(c);
            Engine.Call(c, "Awake");
            if (c) Engine.Call(c, "OnEnable");
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public bool CompareTag(string tag) { return gameObject.tag == tag; }
    }

    // No parents: local and world values are one.
    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localPosition { get { return position; } set { position = value; } }
        public Quaternion localRotation;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) { Engine.Run(this, routine); }

        public void StartCoroutine(string methodName) { StartCoroutine((IEnumerator)Engine.Call(this, methodName)); }
    }

    public class Collider : Component { }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static float Distance(Vector3 a, Vector3 b) {
            float dx = b.x - a.x, dy = b.y - a.y, dz = b.z - a.z;
            return (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
            float d = Distance(current, target);
            if (d <= maxDistanceDelta) return target;
            float f = maxDistanceDelta / d;
            return new Vector3(current.x + (target.x - current.x) * f, current.y + (target.y - current.y) * f, current.z + (target.z - current.z) * f);
        }
    }

    public struct Quaternion { }

    public struct Color
    {
        public float a;
    }

    public static class Mathf
    {
        public static float MoveTowards(float current, float target, float maxDelta) {
            return Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        // A power of two, so that game time adds up exactly.
        public static float deltaTime { get { return 1f / 64; } }
    }

    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float wake;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();

        internal static object Call(Component c, string method, params object[] args) {
            MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return m == null ? null : m.Invoke(c, args);
        }

        // A coroutine runs up to its first yield at once. WaitForSeconds waits game time, anything else one step.
        internal static void Run(MonoBehaviour owner, IEnumerator body) {
            Routine r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Resume(r);
        }

        static void Resume(Routine r) {
            if (r.body.MoveNext())
                r.wake = Time.time + (r.body.Current is WaitForSeconds w ? w.seconds : Time.deltaTime);
            else
                routines.Remove(r);
        }

        // Destroys the objects of the scene before, all but those kept with DontDestroyOnLoad.
        public static void LoadScene() {
            foreach (GameObject g in objects.ToArray())
                if (!g.kept) Object.Destroy(g);
        }

        // Plays game time in fixed steps: Start once, then FixedUpdate and Update of the behaviours on
        // active objects, then the coroutines.
        public static void Play(float seconds) {
            for (float end = Time.time + seconds; Time.time < end; ) {
                Time.time += Time.deltaTime;
                MonoBehaviour[] live = objects.Where(g => g.activeSelf).SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray();
                foreach (MonoBehaviour b in live)
                    if (!b.started) { b.started = true; Call(b, "Start"); }
                foreach (MonoBehaviour b in live)
                    if (b) Call(b, "FixedUpdate");
                foreach (MonoBehaviour b in live)
                    if (b) Call(b, "Update");
                foreach (Routine r in routines.ToArray())
                    if (!r.owner) routines.Remove(r);
                    else if (Time.time >= r.wake) Resume(r);
            }
        }

        // The body enters the trigger: each behaviour on it gets OnTriggerEnter, and a handler that
        // returns IEnumerator runs as a coroutine. A trigger on an inactive object gives no contact.
        public static void Enter(GameObject body, Collider trigger) {
            if (!trigger || !trigger.gameObject.activeSelf) return;
            foreach (MonoBehaviour b in body.components.OfType<MonoBehaviour>().ToArray())
                if (Call(b, "OnTriggerEnter", trigger) is IEnumerator routine) b.StartCoroutine(routine);
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        float fill = 1;
        public Color color;
        public float fillAmount { get { return fill; } set { fill = Math.Clamp(value, 0f, 1f); } }
    }
}
