/*
 * Shows a module-rack icon only while the represented object has a module rack and, as a
 * combatant, is the one focused on the modular screen.
 */
using UnityEngine.Serialization;

public class ActorRepresentationPhysicalModularIcon : BasicIcon, ISubordinateUI
{
	[FormerlySerializedAs("superordinateRepresentation")]
	[UnityEngine.SerializeField] private BasicVisual _superordinateRepresentation;

	public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
	public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;
	public IHasModuleRack IHasModuleRack => RepresentedObject as IHasModuleRack;

	public override bool IsVisible()
	{
		return SuperordinateRepresentation.RepresentedObject is IHasModuleRack
			&& ModularScreen.instance.focusConfig.Focusing == IHasModuleRack as ICombatant;
	}
}
