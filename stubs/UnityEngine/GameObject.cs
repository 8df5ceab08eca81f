// Stand-in for the Unity engine's GameObject, Component, Transform and RectTransform: the scene graph
// that the game's scripts walk, with activity inherited from the parents.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public int layer;

        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Attach(typeof(Transform));
            EngineLoop.objects.Add(this);
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Only the flag changes in this stub. The engine also runs OnEnable or OnDisable on
            // the object's scripts.
            active = value;
        }

        public T AddComponent<T>() where T : Component
        {
            // In this stub Awake runs here even when the object is inactive in its hierarchy. The
            // engine defers Awake until the object becomes active, and also runs OnEnable.
            T component = (T)Attach(typeof(T));
            (component as MonoBehaviour)?.Call("Awake");
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public static GameObject Find(string name)
        {
            return EngineLoop.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        // Adds a component without waking it; a RectTransform takes the place of the Transform.
        internal Component Attach(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            if (component is Transform newTransform && transform != null)
            {
                newTransform.TakePlaceOf(transform);
                components.Remove(transform);
                transform = newTransform;
            }
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        internal void TakePlaceOf(Transform old)
        {
            SetParent(old.parent);
            old.SetParent(null);
            foreach (Transform child in old.children.ToArray())
                child.SetParent(this);
        }
    }

    public class RectTransform : Transform
    {
    }
}
