// Stand-in for UnityEngine (engine core): which fields the engine serializes, and the field copy that Instantiate makes of them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class FieldSerialization
    {
        private static readonly Dictionary<Type, FieldInfo[]> _fields = new Dictionary<Type, FieldInfo[]>();

        public static bool IsSerialized(FieldInfo field)
        {
            if (field.IsStatic || field.IsInitOnly || field.IsNotSerialized || typeof(Delegate).IsAssignableFrom(field.FieldType))
            {
                return false;
            }
            // Only the field's modifiers are checked here, not its type, so a public Dictionary
            // counts as serialized though Unity never serializes one; CopyValue then gives a clone
            // the source's own dictionary instead of the value from the clone's field initializer.
            return field.IsPublic || field.IsDefined(typeof(SerializeField), true) || field.IsDefined(typeof(SerializeReference), true);
        }

        public static FieldInfo[] SerializedFields(Type type)
        {
            lock (_fields)
            {
                if (!_fields.TryGetValue(type, out FieldInfo[] fields))
                {
                    var list = new List<FieldInfo>();
                    for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                    {
                        list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(IsSerialized));
                    }
                    fields = list.ToArray();
                    _fields[type] = fields;
                }
                return fields;
            }
        }

        /// <summary>
        /// As the engine's serializer does for a new object: a serialized string that is null becomes
        /// empty, a list or array an empty one, and a serializable class a new instance, nested up to
        /// ten levels. References to engine objects stay null.
        /// </summary>
        public static void InitializeNulls(object target, int depth = 0)
        {
            if (depth > 10)
            {
                return;
            }
            foreach (FieldInfo field in SerializedFields(target.GetType()))
            {
                Type type = field.FieldType;
                object value = field.GetValue(target);
                if (value == null)
                {
                    if (type == typeof(string))
                    {
                        value = "";
                    }
                    else if (type.IsArray && type.GetArrayRank() == 1)
                    {
                        value = Array.CreateInstance(type.GetElementType(), 0);
                    }
                    else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        value = Activator.CreateInstance(type);
                    }
                    else if (type.IsClass && !type.IsAbstract && !typeof(Object).IsAssignableFrom(type) && type.IsDefined(typeof(SerializableAttribute), false))
                    {
                        // A [SerializeReference] field of such a class also gets a new instance
                        // here; Unity leaves those null.
                        value = New(type);
                        InitializeNulls(value, depth + 1);
                    }
                    field.SetValue(target, value);
                }
            }
        }

        /// <summary>A serializable class as the engine's serializer makes it: through its parameterless constructor where it has one, else without calling a constructor.</summary>
        private static object New(Type type)
        {
            return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
        }

        public static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            foreach (FieldInfo field in SerializedFields(source.GetType()))
            {
                field.SetValue(target, CopyValue(field.GetValue(source), map));
            }
        }

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
            {
                return value;
            }
            if (value is Object engineObject)
            {
                return map.TryGetValue(engineObject, out object mapped) ? mapped : engineObject;
            }
            // A plain serializable object met a second time reuses its first copy here, so shared
            // references and cycles survive; Unity's serializer copies each field's object
            // separately unless the field is [SerializeReference].
            if (map.TryGetValue(value, out object done))
            {
                return done;
            }
            Type type = value.GetType();
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                map[value] = copy;
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                map[value] = copy;
                foreach (object item in (IList)value)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !type.IsValueType && !(value is IEnumerable))
            {
                object copy = New(type);
                map[value] = copy;
                CopyFields(value, copy, map);
                return copy;
            }
            if (type.IsValueType && !type.IsPrimitive && type.Namespace != "UnityEngine" && type.IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = Activator.CreateInstance(type);
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }
    }
}
