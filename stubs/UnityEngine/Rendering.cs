// Stand-in for Unity's engine, so these scripts run outside Unity; not Unity's code.

namespace UnityEngine
{
    /// <summary>
    /// A named material; there is no art here.
    /// </summary>
    public class Material : Object
    {
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] Positions = new Vector3[0];

        public int positionCount
        {
            get { return Positions.Length; }
            set { Positions = new Vector3[value]; }
        }

        public void SetPosition(int index, Vector3 position)
        {
            Positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return Positions[index];
        }
    }

    public static class Screen
    {
        public static int width;
        public static int height;
    }

    /// <summary>
    /// A perspective camera at its transform's position and rotation, looking along its forward
    /// (local Z) axis.
    /// </summary>
    public class Camera : Component
    {
        public float fieldOfView = 60.0f;

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>
        /// The ray from the camera through a screen pixel; the screen's origin is bottom left.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            Vector3 direction = new Vector3(
                (position.x / Screen.width * 2.0f - 1.0f) * tan * aspect,
                (position.y / Screen.height * 2.0f - 1.0f) * tan,
                1.0f);
            return new Ray(transform.position, transform.rotation * direction);
        }

        /// <summary>
        /// The screen pixel of a world position; z is its depth in front of the camera.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector3(
                (local.x / (local.z * tan * aspect) + 1.0f) * 0.5f * Screen.width,
                (local.y / (local.z * tan) + 1.0f) * 0.5f * Screen.height,
                local.z);
        }
    }
}
