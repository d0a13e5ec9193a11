/*
 * Keeps the selectables and updates them from render pipeline callbacks. At frame start every item
 * is marked off-screen. For each camera, items whose world bounds meet the frustum get projected
 * screen bounds and are marked on-screen. At frame end Updated fires. Navigation, priority and
 * proximity queries all read those screen bounds, so a selectable seen by any camera counts as
 * inside the screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// Manages screen space to determine which selectable is selected next if navigation is performed.
/// </summary>
[CreateAssetMenu(fileName = "SelectionRuntimeSet", menuName = "BrataVia/Selection Runtime Set")] 
public class SelectionRuntimeSet : RuntimeSet<Selectable>
{
    public event System.Action Updated;

    /// <summary>
    /// Plane arrays are cached per camera and refilled each render; the cache is cleared on
    /// disable.
    /// </summary>
    private Dictionary<Camera, Plane[]> _cameraFrustumPlanes = new Dictionary<Camera, Plane[]>();

    public bool TryGetSelectableInDirection(Selectable selected, Vector2 direction, out Selectable selectable)
    {
        return TryGetSelectableInDirection(selected, _items, direction, out selectable);
    }

    public bool TryGetSelectableComponentInDirection<T>(Selectable selected, Vector2 direction, out T component)
        where T : Component
    {
        component = null;

        // Only items carrying T are searched, and the found item's T is returned.
        if (TryGetSelectableInDirection(selected, _items.Where(item => item.GetComponent<T>() != null), direction, out Selectable selectable))
        {
            component = selectable.GetComponent<T>();
        }

        return component != null;
    }

    /// <summary>
    /// Ties keep the earlier item. When nothing is selectable with a priority above zero, this
    /// returns null.
    /// </summary>
    public Selectable FirstOrDefaultWithHighestPriority()
    {
        byte maxPriority = 0;
        Selectable maxSelectable = null;

        foreach (Selectable selectable in _items)
        {
            if (selectable.IsSelectable && selectable.Priority > maxPriority)
            {
                maxSelectable = selectable;
                maxPriority = selectable.Priority;
            }
        }

        return maxSelectable;
    }

    /// <summary>
    /// Distances are between screen-bound centres in screen pixels, compared strictly. The default
    /// of 1.0 only accepts centres less than one pixel apart. A null selected returns null.
    /// </summary>
    public Selectable GetClosestOrDefault(Selectable selected, float maxDistance = 1.0f)
    {
        Selectable closestSelectable = null;

        if (selected != null)
        {
            Vector2 selectedCenter = selected.ScreenBounds.center;
            float closestDistance = maxDistance;

            foreach (Selectable selectable in _items)
            {
                if (selectable != selected && selectable.IsSelectable)
                {
                    float distance = Vector2.Distance(selectedCenter, selectable.ScreenBounds.center);

                    if (distance < closestDistance)
                    {
                        closestDistance = distance;
                        closestSelectable = selectable;
                    }
                }
            }
        }

        return closestSelectable;
    }

    private void OnEnable()
    {
        // ScriptableObject enable and disable bracket the subscriptions, so updates stop while the
        // asset is disabled.
        RenderPipelineManager.beginFrameRendering += OnBeginFrameRendering;
        RenderPipelineManager.beginCameraRendering += OnBeginCameraRendering;
        RenderPipelineManager.endFrameRendering += OnEndFrameRendering;
    }

    private void OnDisable()
    {
        RenderPipelineManager.beginFrameRendering -= OnBeginFrameRendering;
        RenderPipelineManager.beginCameraRendering -= OnBeginCameraRendering;
        RenderPipelineManager.endFrameRendering -= OnEndFrameRendering;

        _cameraFrustumPlanes.Clear();
    }

    private void OnBeginFrameRendering(ScriptableRenderContext context, Camera[] cameras)
    {
        for (int i = 0; i < _items.Count; ++i)
        {
            // Resetting before any camera runs lets items leave the screen when no camera sees
            // them.
            _items[i].IsInsideScreen = false;
        }
    }

    private void OnBeginCameraRendering(ScriptableRenderContext context, Camera camera)
    {
        // Cache frustum planes for each camera for performance
        Plane[] frustumPlanes;
        if (!_cameraFrustumPlanes.ContainsKey(camera))
        {
            frustumPlanes = new Plane[6];
            _cameraFrustumPlanes.Add(camera, frustumPlanes);
        }
        else 
        {
            frustumPlanes = _cameraFrustumPlanes[camera];
        }

        // Planes are recomputed for every camera render since cameras can move; only the array is
        // reused.
        GeometryUtility.CalculateFrustumPlanes(camera, frustumPlanes);

        // RenderPipelineManager is fired on every frame
        for (int i = 0; i < _items.Count; ++i)
        {
            var selectable = _items[i];

            // Visibility test and clipping are supported by AABB tests
            if (GeometryUtility.TestPlanesAABB(frustumPlanes, selectable.Bounds))
            {
                // Depth is dropped so ScreenBounds is a flat rectangle spanning the projected min
                // and max corners.
                Vector3 min = camera.WorldToScreenPoint(selectable.Bounds.min);
                min.z = 0.0f;

                Vector3 max = camera.WorldToScreenPoint(selectable.Bounds.max);
                max.z = 0.0f;

                var minMax = new Bounds();
                minMax.SetMinMax(min, max);

                // An item seen by several cameras keeps the bounds from the last camera rendered.
                selectable.ScreenBounds = minMax;
                selectable.IsInsideScreen = true;
            }
        }
    }

    private void OnEndFrameRendering(ScriptableRenderContext context, Camera[] cameras)
    {
        Updated?.Invoke();
    }

    /// <summary>
    /// Each candidate is scored as max(1 − dot, 0.1) × distance. With the selection at (0,0) and
    /// direction (1,0), a point at (100,0) scores 0.1 × 100 = 10. A point at (50,50) scores about
    /// 0.29 × 70.7 ≈ 20.7, so the farther but aligned item wins.
    /// </summary>
    public bool TryGetSelectableInDirection(Selectable selected, IEnumerable selectables, Vector2 direction, out Selectable selectable)
    {
        selectable = null;

        if (selected != null && selected.IsSelectable)
        {
            Vector2 selectionCenter = selected.ScreenBounds.center;

            float minDot = float.MaxValue;

            foreach (Selectable testSelectable in selectables)
            {
                if (testSelectable == selected || !testSelectable.IsSelectable)
                {
                    continue;
                }

                // Objects within target's screen bounds start counting at target's center
                Vector2 point;
                if (testSelectable.ScreenBounds.Contains(selectionCenter))
                {
                    point = testSelectable.ScreenBounds.center;
                }
                else
                {
                    point = testSelectable.ScreenBounds.ClosestPoint(selectionCenter);
                }

                Vector2 selectableDirection = point - selectionCenter;
                // A candidate whose point equals the selection centre normalizes to zero, gets dot
                // 0 and is rejected.
                selectableDirection.Normalize();

                float dot = Vector2.Dot(selectableDirection, direction);

                // For a unit direction, 0.15 excludes candidates more than about 81 degrees off
                // the requested direction.
                if (dot > 0.15f)
                {
                    // Prioritize segments that are nearer to our ray
                    float finalDot = Mathf.Max(1.0f - dot, 0.1f) * Vector2.Distance(selectionCenter, point);

                    if (finalDot < minDot)
                    {
                        selectable = testSelectable;
                        minDot = finalDot;
                    }
                }
            }
        }
        else
        {
            // When the selection is null or not selectable, this only warns and returns false.
            Debug.LogWarning("Nothing selected");
        }

        return selectable != null;
    }
}
