// Stand-in for Unity's engine, so these scripts run outside Unity; not Unity's code.
using System;

namespace UnityEngine
{
    /// <summary>
    /// The mouse, as the start reports it.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition;

        public static bool GetMouseButtonDown(int button)
        {
            throw new NotImplementedException();
        }

        public static bool GetMouseButtonUp(int button)
        {
            throw new NotImplementedException();
        }
    }
}
