// Stand-in for the Unity engine: objects, components and the transform hierarchy. Objects live in
// the scene that Engine runs; a GameObject that the host hands to Engine.Prefab stays outside it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>False when null or destroyed.</summary>
        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object o)
        {
            Engine.toDestroy.Add(o);
        }

        /// <summary>Copies a GameObject with its components (field values and all) into the scene.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer };
            copy.activeSelf = original.activeSelf;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.position = position;
            foreach (Component c in original.components)
            {
                if (c is Transform)
                    continue;
                // Only this object's own components are copied, each by a shallow MemberwiseClone,
                // and the rotation argument is ignored; Unity also copies the children and points
                // references inside the copied hierarchy at the copies.
                Component k = (Component)c.MemberwiseClone();
                k.gameObject = copy;
                copy.components.Add(k);
            }
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Only sets the flag: no OnEnable or OnDisable is sent, unlike Unity.
            activeSelf = value;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            // Awake waits for the next Engine.Step here, while Unity calls it inside AddComponent
            // on an active object.
            T c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public bool CompareTag(string tag) => gameObject.tag == tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        /// <summary>This object's and its active descendants' components, depth first.</summary>
        public T[] GetComponentsInChildren<T>() => InChildren<T>(transform).ToArray();

        static IEnumerable<T> InChildren<T>(Transform t) =>
            t.gameObject.activeInHierarchy ? t.gameObject.components.OfType<T>().Concat(t.children.SelectMany(InChildren<T>)) : Enumerable.Empty<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>Calls the named method once that much scaled time has passed.</summary>
        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add((this, methodName, Time.time + time));
        }
    }

    public enum Space { World, Self }

    /// <summary>Position and scale, with no rotation: a child's world values follow its parent's.</summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        public Transform parent { get; private set; }

        public Vector3 lossyScale => parent == null ? localScale : Scale(parent.lossyScale, localScale);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + Scale(parent.lossyScale, localPosition);
            set
            {
                if (parent == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 s = parent.lossyScale, d = value - parent.position;
                localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
            }
        }

        /// <summary>Keeps the world position.</summary>
        public void SetParent(Transform p)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            position = world;
        }

        public void Translate(float x, float y, float z, Space relativeTo = Space.Self)
        {
            position += new Vector3(x, y, z);
        }

        public void Translate(Vector3 translation)
        {
            position += translation;
        }

        static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
    }
}
