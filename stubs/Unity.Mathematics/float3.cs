// Stand-in for Unity.Mathematics: a 3-component float vector, convertible to and from UnityEngine.Vector3.
using System;
using UnityEngine;

namespace Unity.Mathematics
{
    [Serializable]
    public struct float3
    {
        public float x;
        public float y;
        public float z;

        public float3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static implicit operator float3(Vector3 v) => new float3(v.x, v.y, v.z);
        public static implicit operator Vector3(float3 v) => new Vector3(v.x, v.y, v.z);
    }
}
