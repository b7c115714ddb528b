// Stand-in for Unity's engine, so these scripts run outside Unity; not Unity's code.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object: a name, cloning and destruction.
    /// </summary>
    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            return Instantiate(original, parent, original.transform.position, original.transform.rotation);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            return Instantiate(original, null, position, rotation);
        }

        /// <summary>
        /// A GameObject leaves the scene at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                Engine.Destroy(gameObject);
            }
        }

        /// <summary>
        /// Clones the object with its children and components into the scene and wakes it. Fields
        /// that point into the original (its objects, its components, the targets of its event
        /// listeners) point to the clone's.
        /// </summary>
        private static GameObject Instantiate(GameObject original, Transform parent, Vector3 position, Quaternion rotation)
        {
            Dictionary<object, object> clones = new Dictionary<object, object>();
            GameObject clone = CloneTree(original, parent, clones);
            foreach (KeyValuePair<object, object> pair in clones)
            {
                if (pair.Key is Component)
                {
                    CopyFields(pair.Key, pair.Value, clones);
                }
            }
            clone.name = original.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            Engine.Load(clone);
            return clone;
        }

        private static GameObject CloneTree(GameObject original, Transform parent, Dictionary<object, object> clones)
        {
            GameObject clone = new GameObject(original.name);
            clone.layer = original.layer;
            clone.SetActive(original.activeSelf);
            clones[original] = clone;
            foreach (Component component in original.Components)
            {
                clones[component] = component.GetType() == typeof(Transform) ? clone.transform : clone.AddComponent(component.GetType());
            }
            clone.transform.SetParent(parent);
            for (int i = 0; i < original.transform.childCount; ++i)
            {
                CloneTree(original.transform.GetChild(i).gameObject, clone.transform, clones);
            }
            return clone;
        }

        private static void CopyFields(object original, object clone, Dictionary<object, object> clones)
        {
            for (Type type = original.GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsNotSerialized)
                    {
                        continue;
                    }
                    object value = field.GetValue(original);
                    object cloned;
                    if (value is UnityEventBase unityEvent)
                    {
                        value = unityEvent.Clone(clones);
                    }
                    else if (value is Object && clones.TryGetValue(value, out cloned))
                    {
                        value = cloned;
                    }
                    field.SetValue(clone, value);
                }
            }
        }
    }

    /// <summary>
    /// Marks a private field that the scene sets, as Unity's inspector does.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}
