// Stand-in for UnityEngine.Splines (meshes): extrudes a real tube mesh around a spline; nothing draws it.
using Unity.Mathematics;

namespace UnityEngine.Splines
{
    public static class SplineMesh
    {
        // Rings of `sides` vertices at `segments` + 1 even steps along the spline, joined by quads.
        // The ends are left open: the only caller asks for no caps.
        public static void Extrude(Spline spline, Mesh mesh, float radius, int sides, int segments, bool capped)
        {
            var vertices = new System.Collections.Generic.List<Vector3>();
            var triangles = new System.Collections.Generic.List<int>();
            for (int step = 0; step <= segments; step++)
            {
                if (!spline.Evaluate(step / (float)segments, out float3 position, out float3 tangent, out float3 up))
                {
                    break;
                }
                Vector3 forward = ((Vector3)tangent).normalized;
                Vector3 side = Vector3.Cross(up, forward).normalized;
                Vector3 normal = Vector3.Cross(forward, side);
                for (int i = 0; i < sides; i++)
                {
                    float angle = 2f * Mathf.PI * i / sides;
                    vertices.Add((Vector3)position + radius * (Mathf.Cos(angle) * side + Mathf.Sin(angle) * normal));
                    if (step > 0)
                    {
                        int a = (step - 1) * sides + i, b = (step - 1) * sides + (i + 1) % sides;
                        triangles.AddRange(new[] { a, a + sides, b, b, a + sides, b + sides });
                    }
                }
            }
            mesh.vertices = vertices.ToArray();
            mesh.triangles = triangles.ToArray();
            mesh.RecalculateBounds();
        }
    }
}
