// Stand-in for UnityEngine (renderers): renderers draw nothing but keep their state; bounds follow the transform and any mesh.
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField]
        private Material _material;

        [field: SerializeField]
        public bool enabled { get; set; } = true;

        // Accessing the material gives the renderer its own instance, made here when it has none.
        public Material material
        {
            get { return _material ? _material : (_material = new Material()); }
            set { _material = value; }
        }

        // World-space box: the mesh of a MeshFilter beside it, or the transform's position (sprite
        // images are engine data that is not written).
        public Bounds bounds
        {
            get
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                if (filter == null || filter.mesh == null || filter.mesh.vertices.Length == 0)
                {
                    return new Bounds(transform.position, Vector3.zero);
                }
                return WorldBounds.Of(transform, filter.mesh.bounds);
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        [field: SerializeField]
        public Sprite sprite { get; set; }

        [field: SerializeField]
        public Color color { get; set; } = Color.white;
    }

    public class LineRenderer : Renderer
    {
        [SerializeField]
        private Vector3[] _positions = new Vector3[0];

        public int positionCount
        {
            get { return _positions.Length; }
            set { System.Array.Resize(ref _positions, value); }
        }

        public void SetPosition(int index, Vector3 position)
        {
            _positions[index] = position;
        }
    }

    internal static class WorldBounds
    {
        // The axis-aligned world box around a local box's eight corners.
        public static Bounds Of(Transform transform, Bounds local)
        {
            Bounds world = new Bounds(transform.TransformPoint(local.center), Vector3.zero);
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = local.center + Vector3.Scale(local.extents, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                world.Encapsulate(transform.TransformPoint(corner));
            }
            return world;
        }
    }
}
