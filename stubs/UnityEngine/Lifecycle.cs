// Stand-in for UnityEngine (engine core): finds the lifecycle messages of a behaviour by name, whatever their access, and calls them as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly List<Behaviour> Live = new List<Behaviour>();

        public static void Register(Behaviour behaviour)
        {
            Live.Add(behaviour);
        }

        public static void Unregister(Behaviour behaviour)
        {
            Live.Remove(behaviour);
        }

        public static MethodInfo Find(Type type, string name, bool withArgument)
        {
            lock (_methods)
            {
                if (!_methods.TryGetValue((type, name + withArgument), out MethodInfo method))
                {
                    for (Type t = type; t != null && method == null && t != typeof(Behaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                    {
                        foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            if (candidate.Name == name && candidate.GetParameters().Length == (withArgument ? 1 : 0) && !candidate.ContainsGenericParameters)
                            {
                                method = candidate;
                                break;
                            }
                        }
                    }
                    _methods[(type, name + withArgument)] = method;
                }
                return method;
            }
        }

        public static void Call(Behaviour behaviour, string name, object argument = null)
        {
            MethodInfo method = Find(behaviour.GetType(), name, false);
            object[] arguments = null;
            if (argument != null || method == null)
            {
                MethodInfo withArgument = Find(behaviour.GetType(), name, true);
                if (withArgument != null)
                {
                    method = withArgument;
                    arguments = new[] { argument };
                }
            }
            if (method == null)
            {
                return;
            }
            try
            {
                object result = method.Invoke(behaviour, arguments);
                // Any message that returns an IEnumerator is started as a coroutine here, whereas
                // Unity does so only for messages such as Start and reports an error when a
                // per-frame message like Update returns one.
                if (result is IEnumerator routine && behaviour is MonoBehaviour mono)
                {
                    mono.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException exception)
            {
                Debug.LogException(exception.InnerException ?? exception, behaviour);
            }
        }
    }
}
