/*
 * Obsolete text display showing the ShortName() of the object represented by the superordinate
 * visual. Unlike DisplayName it subscribes to no change events itself.
 */
using UnityEngine;

// Displays the short name of the represented object
[System.Obsolete("Use LocalizedDisplay with SpecificityEntityShortName instead")]
public class DisplayShortName : LocalizedDisplay, ISubordinateUI
{
    [UnityEngine.Serialization.FormerlySerializedAs("superordinateRepresentation")] [SerializeField] private BasicVisual _superordinateRepresentation;
    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;

    /// <summary>
    /// Null when the represented object lacks IHasShortName, which GrabLocalizedString requires.
    /// </summary>
    public IHasShortName IHasShortName => RepresentedObject as IHasShortName;

    protected override string GrabLocalizedString()
    {
        return IHasShortName.ShortName();
    }
}
