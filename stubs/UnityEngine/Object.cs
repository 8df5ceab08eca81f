// Stand-in for the Unity engine's UnityEngine.Object: no engine runs here. Destroy waits for the end
// of the frame, a destroyed object compares equal to null, and Instantiate copies an object tree.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        public static implicit operator bool(Object obj)
        {
            return !ReferenceEquals(obj, null) && !obj.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (!a || !b)
                return !a && !b;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object obj ? this == obj : other == null && !this;
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public static void Destroy(Object obj)
        {
            EngineLoop.QueueDestroy(obj);
        }

        // There is one scene and no scene load, so every object stays anyway.
        public static void DontDestroyOnLoad(Object target)
        {
        }

        /// <summary>
        /// The active scene components of type T, as the engine's FindObjectsOfType gives them.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return EngineLoop.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>()).ToArray();
        }

        /// <summary>
        /// Copies the original's object tree with its components and their public and [SerializeField]
        /// fields; references into the tree, button listeners included, point into the copy.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original is Component component ? component.gameObject : original as GameObject;
            var copies = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, copies);
            foreach (var pair in copies)
            {
                if (pair.Key is Component from && !(from is Transform))
                    CopyFields(from, (Component)pair.Value, copies);
            }
            copy.transform.SetParent(parent);
            foreach (MonoBehaviour behaviour in copies.Values.OfType<MonoBehaviour>())
                behaviour.Call("Awake");
            return (T)copies[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(source.name) { layer = source.layer };
            copy.SetActive(source.activeSelf);
            copies[source] = copy;
            foreach (Component component in source.components)
                copies[component] = component.GetType() == typeof(Transform) ? copy.transform : copy.Attach(component.GetType());
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, copies).transform.SetParent(copy.transform);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> copies)
        {
            for (Type type = from.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsPublic && !field.IsDefined(typeof(SerializeField)))
                        continue;
                    object value = field.GetValue(from);
                    if (value is Object reference && copies.TryGetValue(reference, out Object inCopy))
                        value = inCopy;
                    else if (value is UnityEvent unityEvent)
                        value = unityEvent.CopyFor(copies);
                    field.SetValue(to, value);
                }
            }
        }
    }
}
