// Stand-in for UnityEngine (engine core): the base of engine objects, with destroy-aware equality, cloning and scene search.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static int _nextInstanceId;
        private readonly int _instanceId = ++_nextInstanceId;
        private string _name;

        internal bool destroyed;

        public string name
        {
            get { return this is Component component && !ReferenceEquals(component.gameObject, null) ? component.gameObject.name : _name ?? ""; }
            set
            {
                if (this is Component component && !ReferenceEquals(component.gameObject, null))
                {
                    component.gameObject.name = value;
                }
                else
                {
                    _name = value;
                }
            }
        }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            if (other == null)
            {
                return IsNull(this);
            }
            return other is Object o && this == o;
        }

        public override int GetHashCode()
        {
            return _instanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        // ---- Instantiate ----

        public static Object Instantiate(Object original)
        {
            return Clone(original, null, false, null, null);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return Clone(original, parent, false, null, null);
        }

        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            return Clone(original, parent, instantiateInWorldSpace, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Clone(original, null, true, position, rotation);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            return Clone(original, parent, true, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, null, false, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Clone(original, parent, false, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Clone(original, parent, worldPositionStays, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Clone(original, null, true, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Clone(original, parent, true, position, rotation);
        }

        private static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceObject = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceObject == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                var plainMap = new Dictionary<object, object> { { original, copy } };
                FieldSerialization.CopyFields(original, copy, plainMap);
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject scriptable)
                {
                    scriptable.RunCreationCallbacks();
                }
                return copy;
            }

            var map = new Dictionary<object, object>();
            GameObject clone = GameObject.CloneHierarchy(sourceObject, map);
            clone.name = sourceObject.name + "(Clone)";
            foreach (var pair in map.ToList())
            {
                if (pair.Key is Component sourceComponent && !(sourceComponent is Transform))
                {
                    FieldSerialization.CopyFields(sourceComponent, pair.Value, map);
                }
            }
            Transform sourceTransform = sourceObject.transform;
            clone.transform.SetParent(parent, false);
            if (position.HasValue)
            {
                clone.transform.position = position.Value;
                clone.transform.rotation = rotation.Value;
            }
            else if (worldSpace && parent != null)
            {
                // Only world position and rotation are carried over here, whereas Unity also keeps
                // the original's world scale when instantiating in world space.
                clone.transform.position = sourceTransform.position;
                clone.transform.rotation = sourceTransform.rotation;
            }
            clone.AttachToScene();
            return original is GameObject ? (Object)clone : (Object)map[original];
        }

        // ---- Destroy ----

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj))
            {
                return;
            }
            EngineLoop.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj))
            {
                return;
            }
            obj.DestroyNow();
        }

        internal virtual void DestroyNow()
        {
            destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject gameObject = target as GameObject ?? (target as Component)?.gameObject;
            if (gameObject != null)
            {
                // This marks the root of whatever object is passed, whereas Unity honours
                // DontDestroyOnLoad only for root objects and logs a warning for others.
                gameObject.transform.root.gameObject.dontDestroyOnLoad = true;
            }
        }

        // ---- Search ----

        private static IEnumerable<Object> LiveObjects(bool includeInactive)
        {
            foreach (GameObject gameObject in GameObject.All.ToList())
            {
                if (gameObject.destroyed || (!includeInactive && !gameObject.activeInHierarchy))
                {
                    continue;
                }
                yield return gameObject;
                foreach (Component component in gameObject.ComponentList)
                {
                    yield return component;
                }
            }
            foreach (ScriptableObject scriptable in ScriptableObject.All.ToList())
            {
                if (!scriptable.destroyed)
                {
                    yield return scriptable;
                }
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return LiveObjects(false).OfType<T>().FirstOrDefault();
        }

        public static T FindObjectOfType<T>(bool includeInactive) where T : Object
        {
            return LiveObjects(includeInactive).OfType<T>().FirstOrDefault();
        }

        public static T FindFirstObjectByType<T>() where T : Object
        {
            return FindObjectOfType<T>();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return LiveObjects(false).OfType<T>().ToArray();
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            return LiveObjects(includeInactive).OfType<T>().ToArray();
        }
    }
}
