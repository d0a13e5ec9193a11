// Stand-in for UnityEngine (meshes): a mesh keeps the geometry it is given and draws nothing.
namespace UnityEngine
{
    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];

        public int[] triangles { get; set; } = new int[0];

        public Bounds bounds { get; set; }

        public void RecalculateBounds()
        {
            Bounds b = new Bounds(vertices.Length > 0 ? vertices[0] : Vector3.zero, Vector3.zero);
            foreach (Vector3 v in vertices)
            {
                b.Encapsulate(v);
            }
            bounds = b;
        }
    }

    public class MeshFilter : Component
    {
        [field: SerializeField]
        public Mesh mesh { get; set; }
    }
}
