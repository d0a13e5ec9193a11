// Stand-in for UnityEngine (engine core): a data object outside the scene; CreateInstance runs its Awake and OnEnable.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        internal static readonly List<ScriptableObject> All = new List<ScriptableObject>();

        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(string className)
        {
            foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                foreach (Type type in assembly.GetTypes())
                {
                    if (type.Name == className && typeof(ScriptableObject).IsAssignableFrom(type))
                    {
                        return CreateInstance(type);
                    }
                }
            }
            Debug.LogWarning("Instance of " + className + " couldn't be created because there is no script with that name.");
            return null;
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            var instance = (ScriptableObject)Activator.CreateInstance(type, true);
            instance.RunCreationCallbacks();
            return instance;
        }

        internal void RunCreationCallbacks()
        {
            All.Add(this);
            Call("Awake");
            Call("OnEnable");
        }

        private void Call(string message)
        {
            var method = Lifecycle.Find(GetType(), message, false);
            try
            {
                method?.Invoke(this, null);
            }
            catch (System.Reflection.TargetInvocationException exception)
            {
                Debug.LogException(exception.InnerException ?? exception);
            }
        }

        internal override void DestroyNow()
        {
            Call("OnDisable");
            Call("OnDestroy");
            All.Remove(this);
            base.DestroyNow();
        }
    }
}
