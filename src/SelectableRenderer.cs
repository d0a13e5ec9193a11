using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A 3D game object that may be hit by a ray.
/// </summary>
[RequireComponent(typeof(Renderer))]
public class SelectableRenderer : Selectable
{
    private Renderer _renderer;

    public override Bounds Bounds => _renderer.bounds;

    protected override void Awake()
    {
        base.Awake();
        _renderer = GetComponent<Renderer>();
        // Disabling in Awake stops OnEnable from running, so without a Renderer the item never
        // joins the runtime set or reads Bounds.
        enabled = _renderer != null;
    }
}
