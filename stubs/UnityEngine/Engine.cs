// Stand-in for the Unity engine: the frame loop that a host calls (Engine), and the engine's static
// services that the scripts use: time, keys, log, stored preferences, quality, volume, quitting.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the engine: registers scenes in build order, keeps prefabs out of the scene
    /// and runs one frame a call.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly List<(MonoBehaviour script, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static string activeScene = "", pendingScene;
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), heldBefore = new HashSet<KeyCode>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>The objects of the active scene.</summary>
        public static IReadOnlyList<GameObject> Objects => objects;

        public static void AddScene(string name, Action build)
        {
            scenes.Add((name, build));
        }

        /// <summary>Takes the object and its children out of the scene: they get no messages and no contacts.</summary>
        public static void Prefab(GameObject prefab)
        {
            objects.Remove(prefab);
            foreach (Transform child in prefab.transform.children)
                Prefab(child.gameObject);
        }

        /// <summary>
        /// One frame: Awake, Start, Update, contacts, due Invokes, then destroys and a pending scene
        /// load. The keys given are the ones held during the frame.
        /// </summary>
        public static void Step(float dt, params KeyCode[] keys)
        {
            heldBefore = held;
            held = new HashSet<KeyCode>(keys);
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += dt;

            foreach (MonoBehaviour s in Scripts().Where(s => !s.awoken))
            {
                s.awoken = true;
                Send(s, "Awake");
            }
            foreach (MonoBehaviour s in Scripts().Where(s => s.enabled && !s.started))
            {
                s.started = true;
                Send(s, "Start");
            }
            foreach (MonoBehaviour s in Scripts())
                if (s.enabled && s.started && s.gameObject.activeInHierarchy)
                    Send(s, "Update");
            Contacts();
            foreach (var call in invokes.Where(i => i.at <= Time.time).ToList())
            {
                invokes.Remove(call);
                if (call.script)
                    Send(call.script, call.method);
            }
            foreach (Object o in toDestroy.ToList())
                Remove(o);
            toDestroy.Clear();
            if (pendingScene != null)
                Load();
        }

        static List<MonoBehaviour> Scripts() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        internal static List<Collider2D> Colliders() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();

        /// <summary>Calls the script's method of that name, private too, if it has one.</summary>
        static void Send(MonoBehaviour script, string method, params object[] args)
        {
            var key = (script.GetType(), method);
            if (!methods.TryGetValue(key, out MethodInfo m))
                methods[key] = m = key.Item1.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null)
                m.Invoke(script, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
        }

        /// <summary>
        /// Pairs of colliders of different bodies whose boxes overlap get OnTrigger…2D where one of
        /// them is a trigger, else OnCollision…2D: Enter on the first frame, Stay later, Exit when it
        /// ends. A body is the nearest object up the hierarchy with a Rigidbody2D, else the root.
        /// </summary>
        static void Contacts()
        {
            List<Collider2D> all = Colliders();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                    if (Body(all[i]) != Body(all[j]) && all[i].Overlaps(all[j].transform.position, all[j].Box()))
                        now.Add((all[i], all[j]));
            foreach (var pair in now)
                Contact(pair, touching.Contains(pair) ? "Stay" : "Enter");
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToList())
                Contact(pair, "Exit");
            touching = now;
        }

        static Transform Body(Collider2D c)
        {
            Transform t = c.transform;
            while (t.parent != null && !t.GetComponent<Rigidbody2D>())
                t = t.parent;
            return t;
        }

        static void Contact((Collider2D a, Collider2D b) pair, string phase)
        {
            bool trigger = pair.a.isTrigger || pair.b.isTrigger;
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            foreach ((Collider2D self, Collider2D other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
                if (!self.gameObject.destroyed)
                    foreach (MonoBehaviour s in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                        Send(s, message, trigger ? other : new Collision2D(other.gameObject));
        }

        static void Remove(Object o)
        {
            if (o is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else if (o is GameObject g)
            {
                g.destroyed = true;
                objects.Remove(g);
                g.components.ForEach(k => k.destroyed = true);
                g.transform.parent?.children.Remove(g.transform);
                foreach (Transform child in g.transform.children.ToList())
                    Remove(child.gameObject);
            }
        }

        static void Load()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject g in objects.ToList())
                Remove(g);
            touching.Clear();
            invokes.Clear();
            activeScene = name;
            scenes.First(s => s.name == name).build();
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        /// <summary>The frame time times timeScale.</summary>
        public static float deltaTime { get; internal set; }
        /// <summary>The host's frame times added up, unscaled.</summary>
        public static float realtimeSinceStartup { get; internal set; }
        internal static float time;
    }

    public enum KeyCode { A, D, E, R, T, Space, Escape, LeftArrow, RightArrow }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => Engine.held.Contains(key);
        /// <summary>Held in this frame and not in the one before.</summary>
        public static bool GetKeyDown(KeyCode key) => Engine.held.Contains(key) && !Engine.heldBefore.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest)
        {
        }
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static bool HasKey(string key) => ints.ContainsKey(key);
        public static int GetInt(string key) => ints.TryGetValue(key, out int v) ? v : 0;

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }
    }

    public static class QualitySettings
    {
        public static readonly string[] names = { "Low", "Medium", "High" };
        static int level = 1;

        public static int GetQualityLevel() => level;

        public static void IncreaseLevel()
        {
            level = Math.Min(level + 1, names.Length - 1);
        }

        public static void DecreaseLevel()
        {
            level = Math.Max(level - 1, 0);
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public static class Application
    {
        /// <summary>Set by Quit; the host reads it and stops.</summary>
        public static bool quitRequested;

        public static void Quit()
        {
            quitRequested = true;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class MinAttribute : Attribute
    {
        public MinAttribute(float min) { }
    }
}
