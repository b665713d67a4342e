// A plain stand-in for the Unity engine, not the real one: objects, components and transforms.
// A destroyed object compares equal to null, as in the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => this == (other as Object);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Copies the original's object with all its components and their field values; fields that
        /// pointed into the original point into the copy. The copy's Awakes run at once.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
            var map = new Dictionary<Object, Object> { [source] = copy, [source.transform] = copy.transform };
            copy.transform.parent = parent;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component component in source.components.Skip(1))
            {
                var clone = (Component)component.MemberwiseClone();
                clone.awake = clone.started = false;
                map[component] = clone;
                copy.Attach(clone);
            }
            foreach (Component clone in copy.components.Skip(1))
            {
                for (Type type = clone.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(clone) is Object value && map.TryGetValue(value, out Object mapped)) field.SetValue(clone, mapped);
                    }
                }
            }
            Host.Awaken(copy);
            return (T)map[original];
        }

        /// <summary>
        /// Destroys the object at the end of the frame, or t seconds later.
        /// </summary>
        public static void Destroy(Object obj, float t = 0) => Host.DestroyLater(obj, t);

        /// <summary>
        /// Destroys a game object, its children and its components now.
        /// </summary>
        public static void DestroyImmediate(Object obj)
        {
            var gameObject = (GameObject)obj;
            foreach (Transform child in gameObject.transform) DestroyImmediate(child.gameObject);
            gameObject.transform.parent = null;
            Host.objects.Remove(gameObject);
            gameObject.destroyed = true;
            gameObject.components.ForEach(c => c.destroyed = true);
        }

        public static T FindObjectOfType<T>() where T : Object =>
            Host.objects.SelectMany(o => o.components).OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool awake, started;

        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            Attach(new Transform());
            if (inScene) Host.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        /// <summary>
        /// On a scene object outside a scene's build, the new component's Awake runs at once.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            Attach(component);
            Host.Awaken(this);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.name == name);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.objects.Where(o => o.tag == tag).ToArray();
    }

    /// <summary>
    /// Position, scale and rotation; localPosition is relative to the parent, and the children are
    /// enumerated in the order they were parented.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;
        Transform mParent;
        readonly List<Transform> mChildren = new List<Transform>();

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Transform parent
        {
            get => mParent;
            set
            {
                mParent?.mChildren.Remove(this);
                mParent = value;
                value?.mChildren.Add(this);
            }
        }

        public IEnumerator GetEnumerator() => mChildren.ToList().GetEnumerator();
    }
}
