// Stand-in for UnityEngine: camera frustum planes, plane/box tests and point-cloud bounds, computed.
namespace UnityEngine
{
    public static class GeometryUtility
    {
        // Left, right, bottom, top, near, far, normals pointing inwards.
        public static void CalculateFrustumPlanes(Camera camera, Plane[] planes)
        {
            CalculateFrustumPlanes(camera.WorldToClipMatrix(), planes);
        }

        // Gribb-Hartmann extraction from a world-to-clip matrix (depth from -w to w).
        private static void CalculateFrustumPlanes(Matrix4x4 m, Plane[] planes)
        {
            for (int i = 0; i < 6; i++)
            {
                int row = i / 2;
                float sign = i % 2 == 0 ? 1f : -1f;
                Vector3 n = new Vector3(m[3, 0] + sign * m[row, 0], m[3, 1] + sign * m[row, 1], m[3, 2] + sign * m[row, 2]);
                float d = m[3, 3] + sign * m[row, 3];
                float length = n.magnitude;
                planes[i] = new Plane(n / length, d / length);
            }
        }

        // A box is outside when it lies wholly behind any one plane.
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            foreach (Plane plane in planes)
            {
                Vector3 e = bounds.extents;
                float radius = e.x * System.Math.Abs(plane.normal.x) + e.y * System.Math.Abs(plane.normal.y) + e.z * System.Math.Abs(plane.normal.z);
                if (plane.GetDistanceToPoint(bounds.center) < -radius)
                {
                    return false;
                }
            }
            return true;
        }

        public static Bounds CalculateBounds(Vector3[] positions, Matrix4x4 transform)
        {
            Bounds bounds = new Bounds(transform.MultiplyPoint3x4(positions[0]), Vector3.zero);
            for (int i = 1; i < positions.Length; i++)
            {
                bounds.Encapsulate(transform.MultiplyPoint3x4(positions[i]));
            }
            return bounds;
        }
    }
}
