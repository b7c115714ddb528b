// Stand-in for Unity's engine, so these scripts run outside Unity; not Unity's code.
using System;

namespace UnityEngine
{
    /// <summary>
    /// The mouse, as the start reports the user's moves and buttons; a press or release is seen in
    /// the one frame after it.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition;

        private static readonly bool[] Pressed = new bool[3];
        private static readonly bool[] Released = new bool[3];
        private static readonly bool[] Down = new bool[3];
        private static readonly bool[] Up = new bool[3];

        public static bool GetMouseButtonDown(int button)
        {
            return Down[button];
        }

        public static bool GetMouseButtonUp(int button)
        {
            return Up[button];
        }

        public static void Press(int button)
        {
            Pressed[button] = true;
        }

        public static void Release(int button)
        {
            Released[button] = true;
        }

        internal static void NextFrame()
        {
            Array.Copy(Pressed, Down, Down.Length);
            Array.Copy(Released, Up, Up.Length);
            Array.Clear(Pressed);
            Array.Clear(Released);
        }
    }
}
