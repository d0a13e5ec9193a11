/*
 * Links a combatant sprite to its owning representation and holds three local x positions, which
 * the animator state behaviours assign for the jump-forward, pushed-back and regular states.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class ActorRepresentationPhysicalSprite : BasicSprite
{
    [FormerlySerializedAs("actorRepresentationPhysical")]
    public BasicVisual superordinateRepresentation;
    /// <summary>
    /// Local x values. The state behaviours keep the sprite's current y and set z to 0.
    /// </summary>
    public float regularX;
	public float jumpforwardX;
	public float pushedBackwardsX;

    public IRepresentation SuperordinateRepresentation()
    {
        return superordinateRepresentation as IRepresentation;
    }

    public IRepresentable RepresentedObject => SuperordinateRepresentation().RepresentedObject;

    public ActorRepresentationPhysical ActorRepresentationPhysical()
    {
        return SuperordinateRepresentation() as ActorRepresentationPhysical;
    }

    public ICombatant Combatant => RepresentedObject as ICombatant;
}
