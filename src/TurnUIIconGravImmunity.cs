/*
 * Shows a turn icon only while the represented combatant carries a serialized status effect. The
 * combatant is resolved through the superordinate visual each time it is read. The icon re-checks
 * its visibility whenever that combatant's status effects change.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;

public class TurnUIIconGravImmunity : IconSpecificity, ISubordinateUI
{
    [FormerlySerializedAs("superordinateRepresentation")]
    [SerializeField]
    private BasicVisual _superordinateRepresentation;

    [SerializeField]
    private StatusEffectConfig _statusEffectGravImmunity;

    public IRepresentation SuperordinateRepresentation
    {
        get
        {
            return _superordinateRepresentation as IRepresentation;
        }
    }

    public IRepresentable RepresentedObject
    {
        get
        {
            return SuperordinateRepresentation.RepresentedObject;
        }
    }

    public ICombatant Combatant
    {
        get { return RepresentedObject as ICombatant; }
    }

    /// <summary>
    /// Combatants that cannot carry status effects never show the icon.
    /// </summary>
    public override bool IsVisible
    {
        get
        {
            if (Combatant is IHasStatusEffects hasStatusEffects)
            {
                if (hasStatusEffects.StatusEffectBucket.HasStatusEffect(_statusEffectGravImmunity, false))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
    }

    public override void Start()
    {
        base.Start();

        // Subscribes the icon's own RefreshVisibility, which reads IsVisible; combatants without
        // status effects get no listener, and OnDestroy repeats the same check before removing it.
        if (Combatant is IHasStatusEffects hasStatusEffects)
        {
            hasStatusEffects.StatusEffectBucket.statusChanged.AddListener(_icon.RefreshVisibility);
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        if (Combatant is IHasStatusEffects hasStatusEffects)
        {
            hasStatusEffects.StatusEffectBucket.statusChanged.RemoveListener(_icon.RefreshVisibility);
        }
    }
}
