// Stand-in for Unity's engine, so these scripts run outside Unity; not Unity's code.
using System;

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
            throw new NotImplementedException();
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            throw new NotImplementedException();
        }

        public static void Destroy(Object obj)
        {
            throw new NotImplementedException();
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
