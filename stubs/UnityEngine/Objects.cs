// Stand-in for the Unity engine: objects, components and their hierarchy. Plain: no rendering.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private static int _lastId;
        private readonly int _id = ++_lastId;
        internal bool destroyed;

        public virtual string name { get; set; }

        public int GetInstanceID() => _id;

        /// <summary>
        /// Object doesn't overload == here, so a destroyed object still compares unequal to null
        /// with ==, unlike Unity; only this conversion to bool sees it as gone.
        /// </summary>
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        // Gone at the frame's end
        public static void Destroy(Object o)
        {
            if (o) Host.destroying.Add(o);
        }

        public static T FindObjectOfType<T>() => Host.Active().OfType<T>().FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool _active = true;
        public string tag = "Untagged";
        public int layer;

        public Transform transform { get; }

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Host.objects.Add(this);
        }

        public bool activeSelf => _active;
        public bool activeInHierarchy => _active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            return component;
        }

        private void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            // As the engine's serializer does: no public array is null
            foreach (var field in component.GetType().GetFields())
                if (field.FieldType.IsArray && field.GetValue(component) == null)
                    field.SetValue(component, System.Array.CreateInstance(field.FieldType.GetElementType(), 0));
            if (component is MonoBehaviour behaviour) Host.Wake(behaviour);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            if (_active == value) return;
            _active = value;
            Debug.Log(name + (value ? " on" : " off"));
            // Only Awake is sent here: there are no OnEnable or OnDisable calls, which Unity
            // makes, and each change is logged to the console.
            foreach (MonoBehaviour behaviour in Tree(true).OfType<MonoBehaviour>().ToList()) Host.Wake(behaviour);
        }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList()) Host.Call(behaviour, methodName, value);
        }

        /// <summary>
        /// An unknown tag gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Host.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

        internal IEnumerable<Component> Tree(bool includeInactive) =>
            components.Concat(transform.children.Where(t => includeInactive || t.gameObject.activeSelf).SelectMany(t => t.gameObject.Tree(includeInactive)));
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public bool CompareTag(string tag) => gameObject.tag == tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => gameObject.Tree(false).OfType<T>().ToArray();
        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T component = t.GetComponent<T>();
                if (component != null) return component;
            }
            return default;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        // Runs at once up to its first yield
        public void StartCoroutine(IEnumerator routine) => Host.Run(this, routine);
        public void StartCoroutine(string methodName) => Host.Run(this, (IEnumerator)Host.Call(this, methodName, null));
    }

    public class Transform : Component
    {
        private Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            // The world position adds only the parents' positions, without their rotation or
            // scale, which Unity applies.
            get => _parent == null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent == null ? value : value - _parent.position;
        }

        // Keeps the world position, as the engine does
        public Transform parent
        {
            get => _parent;
            set
            {
                Vector3 world = position;
                _parent?.children.Remove(this);
                _parent = value;
                _parent?.children.Add(this);
                position = world;
            }
        }

        /// <summary>
        /// Only a direct child's exact name is matched, unlike Unity, which also takes a path such
        /// as "a/b".
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(t => t.name == name);
    }
}
