/*
 * A UI element tied to a superordinate representation, which exposes that representation's
 * represented object as a jack and always reports itself invisible.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class JackUILockCharm : UIElement, ISubordinateUI
{
    // Components.
    [FormerlySerializedAs("superordinateRepresentation")] [SerializeField] private BasicVisual _superordinateRepresentation;
    /// <summary>
    /// Cast with as, so this is null if the serialized visual does not implement IRepresentation.
    /// </summary>
    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
    
    // Properties.    
    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;    
    /// <summary>
    /// Null when the represented object is not a Jack.
    /// </summary>
    public Jack Jack() => RepresentedObject as Jack;

    public override bool IsVisible()
    {
        return false;
    }
}
