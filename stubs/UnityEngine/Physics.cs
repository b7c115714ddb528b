// Stand-in for Unity's engine, so these scripts run outside Unity; not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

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

    /// <summary>
    /// Rays and triggers over the box colliders of active objects in the scene.
    /// </summary>
    public static class Physics
    {
        private static HashSet<(BoxCollider, BoxCollider)> Touching = new HashSet<(BoxCollider, BoxCollider)>();

        /// <summary>
        /// The nearest box on a layer in the mask within the distance.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (BoxCollider box in Boxes())
            {
                float distance;
                if ((layerMask & (1 << box.gameObject.layer)) != 0 && Hit(ray, box, out distance)
                    && distance <= maxDistance && (!found || distance < hitInfo.distance))
                {
                    hitInfo = new RaycastHit { point = ray.origin + ray.direction * distance, collider = box, distance = distance };
                    found = true;
                }
            }
            return found;
        }

        /// <summary>
        /// While a trigger box overlaps another box and either has a Rigidbody, both get
        /// OnTriggerStay each frame, and OnTriggerExit once when they part.
        /// </summary>
        internal static void SendTriggers()
        {
            BoxCollider[] boxes = Boxes();
            HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();
            foreach (BoxCollider a in boxes.Where(box => box.GetComponent<Rigidbody>() != null))
            {
                foreach (BoxCollider b in boxes)
                {
                    if (b != a && (a.isTrigger || b.isTrigger) && Overlap(a, b))
                    {
                        touching.Add((a, b));
                        Engine.SendAll(a.gameObject, "OnTriggerStay", b);
                        Engine.SendAll(b.gameObject, "OnTriggerStay", a);
                    }
                }
            }
            foreach ((BoxCollider a, BoxCollider b) in Touching.Except(touching))
            {
                Engine.SendAll(a.gameObject, "OnTriggerExit", b);
                Engine.SendAll(b.gameObject, "OnTriggerExit", a);
            }
            Touching = touching;
        }

        private static BoxCollider[] Boxes()
        {
            return Engine.Scene.Where(obj => obj.activeInHierarchy).Select(obj => obj.GetComponent<BoxCollider>()).Where(box => box != null).ToArray();
        }

        private static void Bounds(BoxCollider box, out Vector3 min, out Vector3 max)
        {
            Transform transform = box.transform;
            Vector3 scale = transform.localScale;
            Vector3 center = transform.position + new Vector3(box.center.x * scale.x, box.center.y * scale.y, box.center.z * scale.z);
            Vector3 half = new Vector3(Math.Abs(box.size.x * scale.x), Math.Abs(box.size.y * scale.y), Math.Abs(box.size.z * scale.z)) * 0.5f;
            min = center - half;
            max = center + half;
        }

        private static bool Overlap(BoxCollider a, BoxCollider b)
        {
            Vector3 minA, maxA, minB, maxB;
            Bounds(a, out minA, out maxA);
            Bounds(b, out minB, out maxB);
            return minA.x < maxB.x && minB.x < maxA.x && minA.y < maxB.y && minB.y < maxA.y && minA.z < maxB.z && minB.z < maxA.z;
        }

        /// <summary>
        /// Distance along the ray to where it enters the box, clipped axis by axis.
        /// </summary>
        private static bool Hit(Ray ray, BoxCollider box, out float distance)
        {
            Vector3 min, max;
            Bounds(box, out min, out max);
            float near = 0.0f;
            float far = float.MaxValue;
            distance = 0.0f;
            if (!Clip(ray.origin.x, ray.direction.x, min.x, max.x, ref near, ref far)
                || !Clip(ray.origin.y, ray.direction.y, min.y, max.y, ref near, ref far)
                || !Clip(ray.origin.z, ray.direction.z, min.z, max.z, ref near, ref far))
            {
                return false;
            }
            distance = near;
            return true;
        }

        private static bool Clip(float origin, float direction, float min, float max, ref float near, ref float far)
        {
            if (direction == 0.0f)
            {
                return origin >= min && origin <= max;
            }
            float t1 = (min - origin) / direction;
            float t2 = (max - origin) / direction;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }
    }
}
