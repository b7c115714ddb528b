// Stand-in for Unity's engine, so these scripts run outside Unity; not Unity's code.
using System;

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

        public Ray ScreenPointToRay(Vector3 position)
        {
            throw new NotImplementedException();
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            throw new NotImplementedException();
        }
    }
}
