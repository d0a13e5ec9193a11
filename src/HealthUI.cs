/*
 * Base for HP UI elements. It finds the HPConfig of whatever the assigned superordinate visual
 * represents, through a virtual property that subclasses can replace.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class HealthUI : UIElement, ISubordinateUI {
    [SerializeField, FormerlySerializedAs("superordinateRepresentation")]
    private BasicVisual _superordinateRepresentation;
    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;
    public IHasHPConfig IHasHPConfig => RepresentedObject as IHasHPConfig;
    public virtual HPConfig HPConfig => IHasHPConfig.HPConfig;
}
