using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

/// <summary>
/// Lets a binary formatter create only data objects and the values and lists they hold, so a
/// replaced save file cannot make it create any other type.
/// </summary>
public class DataObjectSerializationBinder : SerializationBinder
{
    public override Type BindToType(string assemblyName, string typeName)
    {
        Type type = Type.GetType(typeName + ", " + assemblyName);
        if (type == null || !IsAllowed(type))
        {
            throw new SerializationException("Type " + typeName + " is not allowed in a data object file");
        }
        return type;
    }

    private static bool IsAllowed(Type type)
    {
        if (type.IsArray)
        {
            return IsAllowed(type.GetElementType());
        }
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            return IsAllowed(type.GetGenericArguments()[0]);
        }
        return type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(DataObject).IsAssignableFrom(type);
    }
}
