// Stand-in for UnityEngine.Events: events with runtime listeners, invoked in the order they were added.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized]
        private List<Delegate> _listeners;

        /// <summary>
        /// Holds only listeners added at runtime; this stub has no persistent listeners set in the
        /// Inspector, which Unity also invokes.
        /// </summary>
        protected List<Delegate> Listeners
        {
            get { return _listeners ?? (_listeners = new List<Delegate>()); }
        }

        protected void Add(Delegate listener)
        {
            Listeners.Add(listener);
        }

        protected void Remove(Delegate listener)
        {
            // Only the last matching entry is removed in this stub; Unity removes every runtime
            // listener with the same target and method.
            int index = Listeners.LastIndexOf(listener);
            if (index >= 0)
            {
                Listeners.RemoveAt(index);
            }
        }

        public void RemoveAllListeners()
        {
            Listeners.Clear();
        }

    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            Remove(call);
        }

        public void Invoke()
        {
            foreach (Delegate listener in Listeners.ToArray())
            {
                ((UnityAction)listener)();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            Remove(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate listener in Listeners.ToArray())
            {
                ((UnityAction<T0>)listener)(arg0);
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call)
        {
            Add(call);
        }

        public void RemoveListener(UnityAction<T0, T1> call)
        {
            Remove(call);
        }

        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (Delegate listener in Listeners.ToArray())
            {
                ((UnityAction<T0, T1>)listener)(arg0, arg1);
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call)
        {
            Add(call);
        }

        public void RemoveListener(UnityAction<T0, T1, T2> call)
        {
            Remove(call);
        }

        public void Invoke(T0 arg0, T1 arg1, T2 arg2)
        {
            foreach (Delegate listener in Listeners.ToArray())
            {
                ((UnityAction<T0, T1, T2>)listener)(arg0, arg1, arg2);
            }
        }
    }
}
