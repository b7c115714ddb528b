// Stand-in for Unity's engine, so these scripts run outside Unity; not Unity's code.
using System;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
        public float distance;
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    /// <summary>
    /// An axis-aligned box; centre and size are scaled by the transform's localScale.
    /// </summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1.0f, 1.0f, 1.0f);
    }

    /// <summary>
    /// Marks an object whose boxes send trigger messages.
    /// </summary>
    public class Rigidbody : Component
    {
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator LayerMask(int value)
        {
            return new LayerMask { value = value };
        }

        /// <summary>
        /// Unity's built-in layers and this project's user layers; -1 for an unknown name.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(Layers, layerName);
        }

        private static readonly string[] Layers =
        {
            "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Floor", "Movable"
        };
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            throw new NotImplementedException();
        }
    }
}
