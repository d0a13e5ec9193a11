// Stand-in for Unity.Mathematics: a rotation, convertible to and from UnityEngine.Quaternion.
using System;
using UnityEngine;

namespace Unity.Mathematics
{
    [Serializable]
    public struct quaternion
    {
        private Quaternion _rotation;

        public static implicit operator quaternion(Quaternion q) => new quaternion { _rotation = q };
        public static implicit operator Quaternion(quaternion q) => q._rotation;
    }
}
