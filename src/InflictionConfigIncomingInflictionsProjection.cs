/*
 * Works out what inflictions aimed at one target will amount to before they land. One query
 * gathers the projected graviton inflictions on the target from the projection manager. The other
 * method changes an infliction's projected charge in a fixed order: damage vulnerability, shield,
 * graviton amplification and graviton immunity from status effects, then transformations from
 * status-effect boons and passive skills. Each modifier runs once per matching status effect, so
 * duplicates stack.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;

public class InflictionConfigIncomingInflictionsProjection : MonoBehaviour
{
    /// <summary>
    /// Owning infliction config; the target entity is read through it.
    /// </summary>
    public InflictionConfig inflictionConfig;
    public IInflictable Inflictable => inflictionConfig.IInflictable;

    // When a infliction is projected onto the thing being inflicted, return all the gravitonic charge values
    // This is needed for things like dynamic password slots
    // This is needed for things like projecting charge in a target charge boon
    public IEnumerable<InflictionCharge> GetProjectedIncomingGravInflictionsOntoCombatant(bool limitNonTargetedInflictionsToThoseOnTimeline)
    {
        // Non-targeted inflictions are limited to those shown on the timeline. Targeted
        // inflictions are always included.
        if (limitNonTargetedInflictionsToThoseOnTimeline)
        {
            // LINQ defers this query, so the manager's lists are read each time the result is
            // enumerated, not when the method returns.
            return BasicManager<InflictionProjectionManager>.instance.ProjectedNonTargetedInflictions
                .Where(x => x.ProjectOntoTimeline)
                .Concat(BasicManager<InflictionProjectionManager>.instance.ProjectedTargetedInflictions)
                .Where(x => x is InflictionCharge inflictionCharge && x.Target == Inflictable && ((inflictionCharge.Type == InflictionChargeType.gravitonInfliction | inflictionCharge.Type == InflictionChargeType.gravDissipation)))
                .Cast<InflictionCharge>();

        }
        else
        {
            return BasicManager<InflictionProjectionManager>.instance.ProjectedNonTargetedInflictions
                .Concat(BasicManager<InflictionProjectionManager>.instance.ProjectedTargetedInflictions)
                .Where(x => x is InflictionCharge inflictionCharge && x.Target == Inflictable && ((inflictionCharge.Type == InflictionChargeType.gravitonInfliction | inflictionCharge.Type == InflictionChargeType.gravDissipation)))
                .Cast<InflictionCharge>();
        }
       
    }

    /// <summary>
    /// Mutates the infliction in place. Amplification and reduction are skipped when the infliction
    /// ignores them, and transformations are skipped when it ignores transformations.
    /// </summary>
    public void ApplyModificationsAndTransformations(InflictionCharge infliction)
    {
        // This branch expects the target to implement IHasStatusEffects, since the cast result is
        // used directly.
        if (infliction.ignoreAmplificationAndResistance)
        {
            // Skip all amplifications and resistances as per request
        }
        else
        {
            // Statuses affect infliction hook interjections
            List<StatusEffect> statusEffectsOnTarget = (Inflictable as IHasStatusEffects).StatusEffectBucket.StatusEffects;
            // Order matters: damage 3 with one vulnerable and two shields goes 3, 4, 3, 2.
            ApplyDamageAmplifications(statusEffectsOnTarget, infliction);
            ApplyDamageReductions(statusEffectsOnTarget, infliction);
            ApplyGravAmplifications(statusEffectsOnTarget, infliction);
            // Immunity runs after amplification, so an immune target ends at 0 whatever was added
            // before.
            ApplyGravImmunity(statusEffectsOnTarget, infliction);
        }

        // Skip all transformations as per request
        if (!infliction.ignoreTransformations)
        {           

            if (Inflictable is IHasStatusEffects)
            {
                ApplyTransformationsFromStatusEffects((Inflictable as IHasStatusEffects).StatusEffectBucket.StatusEffects, infliction);
            }

            // Transformations run even when amplification was skipped, and they may change a value
            // zeroed by immunity.
            if (Inflictable is ICombatant)
            {
                ApplyTransformationsFromPassiveSkills((Inflictable as ICombatant).AbilityBucket().skills, infliction);
            }
        }
    }

    /// <summary>
    /// Only boons that are infliction transformations and match this infliction's type transform
    /// it.
    /// </summary>
    private void ApplyTransformationsFromStatusEffects(List<StatusEffect> statusEffects, InflictionCharge infliction)
    {
        foreach (var boon in statusEffects.Where( x => x is StatusEffectBoon ).Select(x => (x as StatusEffectBoon).Boon ).Where(x => x != null && x is BoonInflictionTransformation transformation && transformation.MatchesType(infliction)))
        {
            (boon as BoonInflictionTransformation).Transform(infliction);
        }
    }

    /// <summary>
    /// Same matching as for status effects, applied to skills that carry a boon.
    /// </summary>
    private void ApplyTransformationsFromPassiveSkills(List<Skill> skills, InflictionCharge infliction)
    {
        foreach (var boon in skills.Where(x => x is IHasBoon).Select(x => (x as IHasBoon).Boon).Where(x => x != null && x is BoonInflictionTransformation transformation && transformation.MatchesType(infliction)))
        {
            (boon as BoonInflictionTransformation).Transform(infliction);
        }
    }

    private void ApplyDamageAmplifications(List<StatusEffect> statusEffects, InflictionCharge infliction)
    {
        foreach (var x in statusEffects.Where(x => x.Code == "status-vulnerable"))
        {
            if (infliction.Type == InflictionChargeType.damage && infliction.ProjectedCharge > 0)
            {
                infliction.ProjectedCharge += 1;
            }
        }
    }

    /// <summary>
    /// A shield lowers only positive damage, so 1 damage with two shields stops at 0 rather than
    /// -1.
    /// </summary>
    private void ApplyDamageReductions(List<StatusEffect> statusEffects, InflictionCharge infliction)
    {
        foreach (var x in statusEffects.Where(x => x.Code == "status-shield"))
        {
            if (infliction.Type == InflictionChargeType.damage && infliction.ProjectedCharge > 0)
            {
                infliction.ProjectedCharge -= 1;
            }

        }
    }

    /// <summary>
    /// Pushes graviton charge away from zero: +2 becomes +3, -2 becomes -3, and 0 stays 0.
    /// </summary>
    private void ApplyGravAmplifications(List<StatusEffect> statusEffects, InflictionCharge infliction)
    {
        foreach (var x in statusEffects.Where(x => x.Code == "status-gravamplification"))
        {
            if (infliction.Type == InflictionChargeType.gravitonInfliction && infliction.ProjectedCharge > 0)
            {
                infliction.ProjectedCharge += 1;
            }
            else if (infliction.Type == InflictionChargeType.gravitonInfliction && infliction.ProjectedCharge < 0)
            {
                infliction.ProjectedCharge -= 1;
            }
        }
    }

    /// <summary>
    /// Only gravitonInfliction is zeroed; gravDissipation passes through unchanged.
    /// </summary>
    private void ApplyGravImmunity(List<StatusEffect> statusEffects, InflictionCharge infliction)
    {
        foreach (var x in statusEffects.Where(x => x.Code == "status-gravimmunity"))
        {
            if (infliction.Type == InflictionChargeType.gravitonInfliction)
            {
                infliction.ProjectedCharge = 0;
            }
        }
    }


}
