// Stand-in for Unity's engine, so these scripts run outside Unity; not Unity's code.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The scene and its frame loop, as Unity's player runs them: messages go by name to the
    /// scripts of active objects in the scene; prefabs are not in it and get none.
    /// </summary>
    public static class Engine
    {
        /// <summary>
        /// The live objects of the scene, children included.
        /// </summary>
        public static readonly List<GameObject> Scene = new List<GameObject>();

        private static readonly List<GameObject> Destroyed = new List<GameObject>();
        private static readonly HashSet<MonoBehaviour> Awoken = new HashSet<MonoBehaviour>();
        private static readonly HashSet<MonoBehaviour> Started = new HashSet<MonoBehaviour>();

        /// <summary>
        /// Puts the objects and their children in the scene and sends Awake to them all, before any
        /// Start.
        /// </summary>
        public static void Load(params GameObject[] roots)
        {
            List<GameObject> added = new List<GameObject>();
            foreach (GameObject root in roots)
            {
                Add(root, added);
            }
            foreach (MonoBehaviour behaviour in Behaviours(added))
            {
                Wake(behaviour);
            }
        }

        /// <summary>
        /// One frame: Start for scripts that have not started, trigger messages, Update, LateUpdate,
        /// then the objects passed to Destroy leave the scene.
        /// </summary>
        public static void RunFrame()
        {
            Input.NextFrame();
            foreach (MonoBehaviour behaviour in Behaviours(Scene))
            {
                if (behaviour.gameObject.activeInHierarchy && Started.Add(behaviour))
                {
                    Wake(behaviour);
                    Send(behaviour, "Start");
                }
            }
            Physics.SendTriggers();
            MonoBehaviour[] started = Behaviours(Scene).Where(Started.Contains).ToArray();
            foreach (MonoBehaviour behaviour in started)
            {
                Send(behaviour, "Update");
            }
            foreach (MonoBehaviour behaviour in started)
            {
                Send(behaviour, "LateUpdate");
            }
            foreach (GameObject destroyed in Destroyed)
            {
                Remove(destroyed);
            }
            Destroyed.Clear();
        }

        internal static void Destroy(GameObject obj)
        {
            Destroyed.Add(obj);
        }

        /// <summary>
        /// Sends the message to every script of the object.
        /// </summary>
        internal static void SendAll(GameObject obj, string message, params object[] args)
        {
            foreach (MonoBehaviour behaviour in Behaviours(new[] { obj }))
            {
                Send(behaviour, message, args);
            }
        }

        private static void Add(GameObject obj, List<GameObject> added)
        {
            obj.InScene = true;
            Scene.Add(obj);
            added.Add(obj);
            for (int i = 0; i < obj.transform.childCount; ++i)
            {
                Add(obj.transform.GetChild(i).gameObject, added);
            }
        }

        private static void Remove(GameObject obj)
        {
            obj.InScene = false;
            Scene.Remove(obj);
            obj.transform.SetParent(null);
            while (obj.transform.childCount > 0)
            {
                Remove(obj.transform.GetChild(0).gameObject);
            }
        }

        private static MonoBehaviour[] Behaviours(IEnumerable<GameObject> objects)
        {
            return objects.SelectMany(obj => obj.Components.OfType<MonoBehaviour>()).ToArray();
        }

        private static void Wake(MonoBehaviour behaviour)
        {
            if (behaviour.gameObject.activeInHierarchy && Awoken.Add(behaviour))
            {
                Send(behaviour, "Awake");
            }
        }

        /// <summary>
        /// Calls the script's method of that name, private ones included, if it has one; an
        /// exception is written to the console and the caller goes on.
        /// </summary>
        private static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            GameObject obj = behaviour.gameObject;
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null || !obj.InScene || !obj.activeInHierarchy)
            {
                return;
            }
            try
            {
                method.Invoke(behaviour, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }
}
