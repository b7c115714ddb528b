// Stand-in for Unity's engine, so these scripts run outside Unity; not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>
    /// The listeners of an event, called in the order they were added.
    /// </summary>
    public abstract class UnityEventBase
    {
        protected List<Delegate> Listeners = new List<Delegate>();

        /// <summary>
        /// A copy whose listeners on a cloned object call the clone instead.
        /// </summary>
        internal UnityEventBase Clone(Dictionary<object, object> clones)
        {
            UnityEventBase clone = (UnityEventBase)Activator.CreateInstance(GetType());
            // Every listener is copied, including those added with AddListener; Unity serializes
            // only persistent listeners, so in Unity a clone loses the ones added at run time.
            foreach (Delegate call in Listeners)
            {
                object target;
                if (call.Target != null && clones.TryGetValue(call.Target, out target))
                {
                    clone.Listeners.Add(Delegate.CreateDelegate(call.GetType(), target, call.Method));
                }
                else
                {
                    clone.Listeners.Add(call);
                }
            }
            return clone;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            Listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in Listeners.ToArray())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            Listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in Listeners.ToArray())
            {
                call(arg0);
            }
        }
    }

    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call)
        {
            Listeners.Add(call);
        }

        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (UnityAction<T0, T1> call in Listeners.ToArray())
            {
                call(arg0, arg1);
            }
        }
    }
}
