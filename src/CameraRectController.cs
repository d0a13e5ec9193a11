/*
 * Keeps a camera drawing into the left or right half of the screen, and letterboxes that half when
 * the window's aspect ratio falls outside 1.6 to 16:9. The ratio is checked every frame, and the
 * rect is recomputed only when the ratio changes.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraRectController : MonoBehaviour
{
    private enum CameraRectTarget
    {
        LeftHalf = 0,
        RightHalf = 1,
    }

    private const float MinAspectRatio = 1.6f;
    private const float MaxAspectRatio = 16f / 9f;

    [SerializeField]
    private CameraRectTarget _rectTarget;

    private Camera _camera;
    private float _aspectRatio;

    private float AspectRatio { get { return (float)Screen.width / Screen.height; } }

    private void Awake()
    {
        _camera = GetComponent<Camera>();
        _aspectRatio = AspectRatio;
        OnScreenResolutionChanged(_aspectRatio);
    }

    private void OnDestroy()
    {
        ResetCameraRect();
    }

    private void Update()
    {
        if (!Mathf.Approximately(_aspectRatio, AspectRatio))
        {
            _aspectRatio = AspectRatio;
            OnScreenResolutionChanged(_aspectRatio);
        }
    }

    private void OnScreenResolutionChanged(float aspectRatio)
    {
        bool isLeft = _rectTarget == CameraRectTarget.LeftHalf;

        if (aspectRatio < MinAspectRatio)
        {
            // Example: at 4:3 (1.333) the half-height is 1.333 / 1.6 * 0.5 ≈ 0.417, so the rect
            // spans y 0.083 to 0.917 with bars above and below.
            float halfHeight = aspectRatio / MinAspectRatio * 0.5f;
            _camera.rect = Rect.MinMaxRect(isLeft ? 0f : 0.5f, 0.5f - halfHeight, isLeft ? 0.5f : 1f, 0.5f + halfHeight);
            return;
        }

        if (aspectRatio > MaxAspectRatio)
        {
            // Example: at 21:9 (2.333) the half-width is 1.778 / 2.333 * 0.5 ≈ 0.381, so the left
            // camera spans x 0.119 to 0.5 and both halves stay against the centre line.
            float halfWidth = MaxAspectRatio / aspectRatio * 0.5f;
            _camera.rect = Rect.MinMaxRect(isLeft ? 0.5f - halfWidth : 0.5f, 0f, isLeft ? 0.5f : 0.5f + halfWidth, 1f);
            return;
        }

        ResetCameraRect();
    }

    private void ResetCameraRect()
    {
        bool isLeft = _rectTarget == CameraRectTarget.LeftHalf;
        _camera.rect = Rect.MinMaxRect(isLeft ? 0f : 0.5f, 0f, isLeft ? 0.5f : 1f, 1f);
    }
}
