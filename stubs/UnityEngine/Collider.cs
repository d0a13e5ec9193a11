// Stand-in for UnityEngine (3D colliders): colliders take part in no physics but keep enabled and give their world bounds.
namespace UnityEngine
{
    public abstract class Collider : Component
    {
        [field: SerializeField]
        public bool enabled { get; set; } = true;

        public Bounds bounds
        {
            get { return WorldBounds.Of(transform, LocalBounds); }
        }

        // The shape's box in local space, at the engine's default sizes (a prefab's own sizes are
        // engine data that is not written).
        internal abstract Bounds LocalBounds { get; }
    }

    public class BoxCollider : Collider
    {
        internal override Bounds LocalBounds => new Bounds(Vector3.zero, Vector3.one);
    }

    public class SphereCollider : Collider
    {
        internal override Bounds LocalBounds => new Bounds(Vector3.zero, Vector3.one);
    }

    // Radius 0.5 and height 2 along the local Y axis.
    public class CapsuleCollider : Collider
    {
        internal override Bounds LocalBounds => new Bounds(Vector3.zero, new Vector3(1f, 2f, 1f));
    }
}
