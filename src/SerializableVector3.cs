/*
 * Stores a Vector3 as three public floats in a System.Serializable struct. Implicit conversions in
 * both directions let it be assigned to and from Vector3 directly.
 */
using UnityEngine;

/// <summary>
/// Serializable vector3.
/// Use implicit cast to convert back to Vector3
/// </summary>
[System.Serializable]
public struct SerializableVector3
{
    public float x;
    public float y;
    public float z;
    public SerializableVector3(float rX, float rY, float rZ)
    {
        x = rX;
        y = rY;
        z = rZ;
    }
    public override string ToString()
    {
        // Formats the components in brackets, separated by commas: components 1, 2 and 3 give "[1,
        // 2, 3]".
        return string.Format("[{0}, {1}, {2}]", x, y, z);
    }

    public static implicit operator Vector3(SerializableVector3 rValue)
    {
        return new Vector3(rValue.x, rValue.y, rValue.z);
    }

    public static implicit operator SerializableVector3(Vector3 rValue)
    {
        return new SerializableVector3(rValue.x, rValue.y, rValue.z);
    }
}
