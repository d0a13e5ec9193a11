/*
 * Background icon for a status effect's tooltip. It reads the effect through its superordinate
 * representation and shows only for effects whose duration is not set to forever.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class TooltipStatusEffectModulesJacksBackground : BasicIcon, ISubordinateUI
{
    /// <summary>
    /// FormerlySerializedAs keeps values that were saved under the old field name.
    /// </summary>
    [FormerlySerializedAs("superordinateRepresentation")] [SerializeField]
    private BasicVisual _superordinateRepresentation;

    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;

    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;

    public StatusEffect StatusEffect => RepresentedObject as StatusEffect;

    public override bool IsVisible()
    {
        return StatusEffect && !StatusEffect.DurationConfig.forever;
    }
}
