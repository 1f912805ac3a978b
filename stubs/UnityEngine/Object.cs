// Stand-in for the Unity engine (UnityEngine), not Unity itself: objects, components and transforms
// with Unity's rules for names, tags, activity, Find and destroyed objects that compare equal to null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        // As in Unity, a destroyed object equals null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj, float t = 0f) => Host.Destroy(obj, t);

        /// <summary>
        /// Does nothing here; in Unity the target outlives scene loads, while Host.Reset destroys
        /// every root.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T Instantiate<T>(T original) where T : Object => Host.Instantiate(original);

        public static T[] FindObjectsOfType<T>() where T : Object => Host.Active<T>().ToArray();
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Host.roots.Add(this);
        }

        public Transform transform { get; }

        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only Awake is sent on activation; Unity also sends OnEnable and OnDisable.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            Host.Awaken(this);
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            Host.Awaken(this);
            return component;
        }

        /// <summary>
        /// Active objects only: "/A/B" is a path from a root object, "A/B" one that starts at any
        /// object named A, and a bare name any object of that name.
        /// </summary>
        public static GameObject Find(string name)
        {
            string[] path = name.TrimStart('/').Split('/');
            return Host.Scene().FirstOrDefault(go => go.activeInHierarchy && Matches(go.transform, path, name.StartsWith("/")));
        }

        static bool Matches(Transform t, string[] path, bool fromRoot)
        {
            for (int i = path.Length - 1; i >= 0; i--)
            {
                if (t is null || t.gameObject.name != path[i]) return false;
                t = t.parent;
            }
            return !fromRoot || t is null;
        }

        public static GameObject FindWithTag(string tag) => Host.Scene().FirstOrDefault(go => go.activeInHierarchy && go.tag == tag);
    }

    public class Component : Object
    {
        internal bool awoken, started;

        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component Clone() => (Component)MemberwiseClone();
    }

    public class Transform : Component
    {
        Vector3 worldPosition;
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        /// <summary>
        /// A plain field: turning a parent neither turns its children nor swings them around it, as
        /// Unity's Transform does.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;

        /// <summary>
        /// World position; children move along with their parent.
        /// </summary>
        public Vector3 position
        {
            get { return worldPosition; }
            set
            {
                Vector3 shift = value - worldPosition;
                worldPosition = value;
                foreach (Transform child in children) child.position += shift;
            }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform is null) Host.roots.Remove(gameObject); else parentTransform.children.Remove(this);
                parentTransform = value;
                if (value is null) Host.roots.Add(gameObject); else value.children.Add(this);
            }
        }

        public Vector3 up => rotation * new Vector3(0, 1, 0);

        public void Rotate(Vector3 eulers)
        {
            rotation = rotation * Quaternion.Euler(eulers);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float wait;
        internal int frame;
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
}
