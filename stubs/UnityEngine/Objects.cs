// Stand-in for the game engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, RectTransform): the scene tree, activation, components and lookups the
// game's scripts use. No engine is here; Engine.cs runs the lifecycle and the frames.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Objects compare equal to null once destroyed, GameObjects own a component list headed by
    /// their transform, and parenting, activation and component changes are passed to Engine, which
    /// holds the registry, the lookups and the lifecycle calls.
    /// </summary>
    public class Object
    {
        private string objectName = string.Empty;
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = ReferenceEquals(x, null) || x.destroyed;
            bool yNull = ReferenceEquals(y, null) || y.destroyed;
            if (xNull || yNull)
                return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            // A value that is neither a GameObject nor a Component makes this throw, while Unity
            // can clone any Object.
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            GameObject copy = Engine.cloneHierarchy(source, null, source.name + "(Clone)");
            if (copy.activeInHierarchy)
                Engine.activationChanged(copy, true);
            if (original is GameObject)
                return copy as T;
            return copy.GetComponent(original.GetType()) as T;
        }

        public static void Destroy(Object obj)
        {
            if (obj != null)
                Engine.destroyQueue.Add(obj);
        }

        internal Object memberwiseCopy()
        {
            return (Object)MemberwiseClone();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal RectTransform rect;
        internal bool active = true;

        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            // Every GameObject gets a RectTransform as its transform here, where Unity gives a
            // plain Transform to objects that are not UI elements.
            rect = new RectTransform();
            rect.owner = this;
            components.Add(rect);
            base.name = name;
            Engine.register(this);
        }

        public override string name
        {
            get { return base.name; }
            set { Engine.rename(this, base.name, value); base.name = value; }
        }

        public Transform transform
        {
            get { return rect; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (rect.parentTransform == null || rect.parentTransform.owner.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            bool before = activeInHierarchy;
            active = value;
            if (before != activeInHierarchy)
                Engine.activationChanged(this, !before);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.owner = this;
            components.Add(c);
            Engine.componentAdded(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                    return c;
            }
            // The scene is built in code, so engine widgets it lacks are added blank on first use.
            if (Engine.isWidget(type))
                return AddComponent(type);
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T match)
                    found.Add(match);
            }
            return found.ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Engine.collect(rect, includeInactive, found);
            return found.ToArray();
        }

        public static GameObject Find(string name)
        {
            return Engine.find(name);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.findWithTag(tag);
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.rect; }
        }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return owner.GetComponent(type);
        }

        public T GetComponentInChildren<T>()
        {
            T[] found = owner.GetComponentsInChildren<T>(false);
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return owner.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return owner.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                    return;
                isEnabled = value;
                if (owner != null && owner.activeInHierarchy && this is MonoBehaviour mb && mb.awoken)
                    Engine.call(mb, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.startCoroutine(this, routine);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localScale = Vector3.one;
        public Vector3 eulerAngles;

        public Quaternion rotation
        {
            get { return Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z); }
            set { eulerAngles = value.euler; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public void SetParent(Transform newParent)
        {
            bool before = owner.activeInHierarchy;
            if (parentTransform != null)
                parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null)
                newParent.children.Add(this);
            if (before != owner.activeInHierarchy)
                Engine.activationChanged(owner, !before);
        }

        // The scene is written in code and holds only what the scripts name, so a child index past
        // the last child is filled with blank children, as the missing scene would have held them.
        public Transform GetChild(int index)
        {
            while (children.Count <= index)
                new GameObject(children.Count.ToString()).transform.SetParent(this);
            return children[index];
        }

        public void SetSiblingIndex(int index)
        {
            if (parentTransform == null)
                return;
            List<Transform> siblings = parentTransform.children;
            siblings.Remove(this);
            siblings.Insert(Math.Max(0, Math.Min(index, siblings.Count)), this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 offsetMin;
        public Vector2 offsetMax;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height)
        {
        }
    }

    /// <summary>
    /// The attribute is never read, so AddComponent here does not add the listed components, unlike
    /// Unity, which adds them along with the component.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent)
        {
        }
    }
}
