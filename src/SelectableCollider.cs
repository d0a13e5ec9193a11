using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A 3D game object that may be hit by a ray e.g. invisible and only used to manage nav input.
/// </summary>
[RequireComponent(typeof(Collider))]
public class SelectableCollider : Selectable
{
    private Collider _collider;

    public override Bounds Bounds => _collider.bounds;

    protected override void Awake()
    {
        base.Awake();
        _collider = GetComponent<Collider>();
        // Disabling in Awake stops OnEnable from running, so without a Collider the item never
        // joins the runtime set or reads Bounds.
        enabled = _collider != null;
    }
}
