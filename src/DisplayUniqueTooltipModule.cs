/*
 * A tooltip element bound to a module through its superordinate representation, whose IsVisible
 * returns false in every case.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;

public class DisplayUniqueTooltipModule : UIElement, ISubordinateUI
{
	[FormerlySerializedAs("superordinateRepresentation")] [SerializeField]
	private BasicVisual _superordinateRepresentation;
	public IRepresentation SuperordinateRepresentation { get { return _superordinateRepresentation as IRepresentation; } }
	public IRepresentable RepresentedObject { get { return SuperordinateRepresentation.RepresentedObject; } }
	public Module Module() 
    { 
        // Null when the represented object is not a Module.
        return RepresentedObject as Module;
    }
	
	public override bool IsVisible()
	{
		return false;
	}
}
