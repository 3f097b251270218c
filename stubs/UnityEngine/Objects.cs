// Stand-in for the game engine: objects, components, behaviours and transforms, with the
// engine's lifecycle rules for SetActive, enabled, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Only a GameObject can be copied here, and only its own components; Unity's
            // Instantiate also copies the children and accepts a component, cloning its whole
            // object.
            GameObject source = original as GameObject;
            GameObject copy = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
            copy.components.Clear();
            foreach (Component component in source.components)
            {
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                clone.awoken = clone.started = false;
                if (clone is Transform transform)
                {
                    transform.parent = null;
                    transform.children = new List<Transform>();
                    copy.transform = transform;
                }
                copy.components.Add(clone);
            }
            copy.transform.position = position;
            if (copy.activeInHierarchy) copy.Activate(true);
            return copy as T;
        }

        /// <summary>
        /// Only game objects can be destroyed here, since a component fails the cast, while Unity
        /// removes just that component.
        /// </summary>
        public static void Destroy(Object obj) => PlayerLoop.destroyed.Add((GameObject)obj);

        public static T FindObjectOfType<T>() where T : Object =>
            PlayerLoop.Components<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform;
        public string tag = "Untagged";
        public bool activeSelf = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            PlayerLoop.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            if (component is Transform t)
            {
                components.Remove(transform);
                transform = t;
            }
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!PlayerLoop.loading && was != activeInHierarchy) Activate(value);
        }

        // Awake on first activation, then OnEnable; or OnDisable with the coroutines stopped.
        internal void Activate(bool on)
        {
            foreach (Component component in components.ToList())
            {
                if (on && !component.awoken)
                {
                    component.awoken = true;
                    PlayerLoop.Call(component, "Awake");
                }
                if (component is Behaviour behaviour && behaviour.enabled) PlayerLoop.Call(component, on ? "OnEnable" : "OnDisable");
            }
            if (!on) PlayerLoop.routines.RemoveAll(r => r.owner.gameObject == this);
            foreach (Transform child in transform.children.ToList())
            {
                if (child.gameObject.activeSelf) child.gameObject.Activate(on);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool awoken, started;

        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.tag == tag;
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (awoken && gameObject.activeInHierarchy) PlayerLoop.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Console.WriteLine(message);

        // Runs to the first yield at once; the player loop resumes it later.
        public void StartCoroutine(IEnumerator routine) => PlayerLoop.Resume(new PlayerLoop.Routine { owner = this, steps = routine });
    }

    public class Transform : Component
    {
        public Transform parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            // World position is the sum of local positions up the chain; unlike Unity, the
            // parents' rotation and scale are ignored.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = newParent;
            // A null parent fails here, while Unity's SetParent(null) moves the transform to the
            // scene root.
            newParent.children.Add(this);
            if (worldPositionStays) position = world;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }
}
