/*
 * Sprite over a module's toggle that shows only while the module is selected and its current
 * rack's wiring config allows wiring. Visibility is refreshed on selection change and when the
 * module moves to another rack, since the new rack may have a different wiring config.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class ModulePhysicalRepresentationToggleCursor : BasicSprite, ISubordinateUI
{

    [FormerlySerializedAs("superordinateRepresentation")]
    [SerializeField]
    private BasicVisual _superordinateRepresentation;
    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;

    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;

    private Module Module => RepresentedObject as Module;

    public override bool IsVisible()
    {
        // Short-circuits, so the rack's wiring config is read only while the module is selected,
        // and the module must have a rack then.
        return RepresentedObject.RepresentationConfig.IsSelected && Module.SocketPlacement.Rack.wiringConfig.AllowsWiring;
    }

    public override void Start()
    {
        base.Start();

        RepresentedObject.RepresentationConfig.SelectionChanged.AddListener(RefreshVisibility);
        Module.SocketPlacement.ChangedRack.AddListener(OnModuleRackChange);
    }

    private void OnModuleRackChange(ModuleRack oldRack, ModuleRack newRack)
    {
        RefreshVisibility();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        
        RepresentedObject.RepresentationConfig.SelectionChanged.RemoveListener(RefreshVisibility);
        Module.SocketPlacement.ChangedRack.RemoveListener(OnModuleRackChange);
    }
}
