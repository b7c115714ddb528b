// Stand-in for Unity's engine, so these scripts run outside Unity; not Unity's code.
using System;

namespace UnityEngine
{
    /// <summary>
    /// The console: messages and errors are written to standard output, in order.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine(string.Format("{0}: {1} (in {2}.{3})", exception.GetType().Name, exception.Message,
                exception.TargetSite.DeclaringType.Name, exception.TargetSite.Name));
        }

        /// <summary>
        /// Unity draws this in its scene view only; there is no scene view here.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }
    }

    public static class Time
    {
        public static float deltaTime { get { return 1.0f / 60.0f; } }
    }
}
