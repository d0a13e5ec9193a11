// Stand-in for UnityEngine (cameras): a camera draws nothing; it keeps its viewport rect and maps points between world and screen with a real projection.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // The engine's defaults for a new camera; a prefab's own settings are engine data that is not written.
        private const float FieldOfView = 60f;
        private const float NearClipPlane = 0.3f;
        private const float FarClipPlane = 1000f;

        [field: SerializeField]
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Rect pixels = PixelRect();
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = local.z * HalfHeightPerDepth();
            float halfWidth = halfHeight * pixels.width / pixels.height;
            return new Vector3(pixels.x + (local.x / halfWidth + 1f) * 0.5f * pixels.width, pixels.y + (local.y / halfHeight + 1f) * 0.5f * pixels.height, local.z);
        }

        // The z of the screen point is the depth in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect pixels = PixelRect();
            float halfHeight = position.z * HalfHeightPerDepth();
            float halfWidth = halfHeight * pixels.width / pixels.height;
            Vector3 local = new Vector3(((position.x - pixels.x) / pixels.width * 2f - 1f) * halfWidth, ((position.y - pixels.y) / pixels.height * 2f - 1f) * halfHeight, position.z);
            return transform.position + transform.rotation * local;
        }

        // World to clip space (depth from -w at the near plane to w at the far one), for the frustum
        // planes of GeometryUtility.
        internal Matrix4x4 WorldToClipMatrix()
        {
            Rect pixels = PixelRect();
            Quaternion inverse = Quaternion.Inverse(transform.rotation);
            Vector3 x = inverse * Vector3.right, y = inverse * Vector3.up, z = inverse * Vector3.forward, t = -(inverse * transform.position);
            float fy = 1f / HalfHeightPerDepth(), fx = fy * pixels.height / pixels.width;
            float a = (FarClipPlane + NearClipPlane) / (FarClipPlane - NearClipPlane), b = 2f * FarClipPlane * NearClipPlane / (FarClipPlane - NearClipPlane);
            return new Matrix4x4
            {
                m00 = fx * x.x, m01 = fx * y.x, m02 = fx * z.x, m03 = fx * t.x,
                m10 = fy * x.y, m11 = fy * y.y, m12 = fy * z.y, m13 = fy * t.y,
                m20 = a * x.z, m21 = a * y.z, m22 = a * z.z, m23 = a * t.z - b,
                m30 = x.z, m31 = y.z, m32 = z.z, m33 = t.z
            };
        }

        private static float HalfHeightPerDepth()
        {
            return (float)System.Math.Tan(FieldOfView * 0.5 * System.Math.PI / 180.0);
        }

        private Rect PixelRect()
        {
            return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
        }
    }
}
