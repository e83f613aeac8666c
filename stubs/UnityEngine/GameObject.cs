// Stand-in for UnityEngine: GameObject, a named holder of components with an active state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; private set; }
        public int layer { get; set; }
        public bool activeSelf { get; internal set; }

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool active)
        {
            this.name = name;
            activeSelf = active;
            transform = new Transform();
            Attach(transform);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        // The old Unity 3 property: reads as activeInHierarchy, writes as SetActive.
        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        /// <summary>
        /// This only awakes components on activation, while Unity also sends OnEnable, and
        /// OnDisable on deactivation, which this stub never sends.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value)
            {
                AwakeHierarchy();
            }
        }

        public void SetActiveRecursively(bool value)
        {
            foreach (var child in transform.children.ToArray())
            {
                child.gameObject.SetActiveRecursively(value);
            }
            SetActive(value);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var comp = (Component)Activator.CreateInstance(type, true);
            Attach(comp);
            if (activeInHierarchy && comp is MonoBehaviour mb)
            {
                mb.RunAwake();
            }
            return comp;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (var c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return null;
        }

        public T GetComponentInChildren<T>() where T : class
        {
            var own = GetComponent<T>();
            if (own != null)
            {
                return own;
            }
            // Inactive children are searched too, while Unity's default call skips components on
            // inactive objects.
            foreach (var child in transform.children)
            {
                var found = child.gameObject.GetComponentInChildren<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        internal void Attach(Component comp)
        {
            comp.gameObject = this;
            components.Add(comp);
        }

        internal void RemoveComponent(Component comp)
        {
            comp.destroyed = true;
            components.Remove(comp);
            if (comp is MonoBehaviour mb)
            {
                mb.RunDestroy();
            }
        }

        // Awakes, as Unity does on activation, every component of this object and its active children not awake yet.
        internal void AwakeHierarchy()
        {
            if (!activeInHierarchy)
            {
                return;
            }
            foreach (var comp in components.ToArray())
            {
                if (comp is MonoBehaviour mb)
                {
                    mb.RunAwake();
                }
            }
            foreach (var child in transform.children.ToArray())
            {
                child.gameObject.AwakeHierarchy();
            }
        }

        internal void DestroyAll()
        {
            foreach (var child in transform.children.ToArray())
            {
                child.gameObject.DestroyAll();
            }
            foreach (var comp in components.ToArray())
            {
                RemoveComponent(comp);
            }
            transform.parent = null;
            destroyed = true;
        }
    }
}
