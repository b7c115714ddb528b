// Stand-in for Unity's engine, so these scripts run outside Unity; not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// An object of the scene: a name, a layer, an active flag and its components, one of them its
    /// Transform.
    /// </summary>
    public class GameObject : Object
    {
        internal List<Component> Components = new List<Component>();
        internal bool InScene;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            AddComponent(typeof(Transform));
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; private set; }

        /// <summary>
        /// Active itself and under no inactive parent.
        /// </summary>
        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in Components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        /// <summary>
        /// A Transform type (RectTransform) takes the place of the object's Transform.
        /// </summary>
        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            if (component is Transform newTransform)
            {
                Components.Remove(transform);
                transform = newTransform;
            }
            Components.Add(component);
            return component;
        }
    }

    /// <summary>
    /// A part of a GameObject.
    /// </summary>
    public class Component : Object
    {
        [field: NonSerialized]
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public new string name { get { return gameObject.name; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    /// <summary>
    /// Position, rotation and scale, and the place in the hierarchy. Positions are world positions:
    /// a parent's move does not carry its children.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1.0f, 1.0f, 1.0f);

        [NonSerialized]
        internal List<Transform> Children = new List<Transform>();
        [field: NonSerialized]
        public Transform parent { get; private set; }

        public int childCount { get { return Children.Count; } }

        public Transform GetChild(int index)
        {
            return Children[index];
        }

        public void SetParent(Transform newParent)
        {
            if (parent != null)
            {
                parent.Children.Remove(this);
            }
            parent = newParent;
            if (parent != null)
            {
                parent.Children.Add(this);
            }
        }
    }

    /// <summary>
    /// Transform of a UI element; its position is a screen position.
    /// </summary>
    public class RectTransform : Transform
    {
    }

    /// <summary>
    /// Base of the scripts; the engine sends them their messages by name.
    /// </summary>
    public class MonoBehaviour : Component
    {
    }
}
