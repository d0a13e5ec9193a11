/*
 * Applies a charge-type infliction to one target. It obtains or reuses the charge, optionally
 * takes its absolute value and inverts it, and fires beforeInfliction. Next it resolves
 * subsequences and lets boons from active status effects and skills transform the charge. The
 * target's InflictionConfig then applies it, after which the sequence resolves subsequences,
 * deactivates animation commands and clears the receiving counter matching the charge type.
 * Finally it fires afterInfliction and resolves subsequences once more. As an IChargeReference, it
 * lets other elements read the charge or its projected value.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class InflictionSequenceCharge : InflictionSequence, IChargeReference
{
    public InflictionCharge InflictionCharge()
    {
        return infliction as InflictionCharge;
    }

    Charge Charge => InflictionCharge().Charge;
    public InflictionSourceCharge SourceCharge => InflictionSource() as InflictionSourceCharge;

    public Charge GetCharge()
    {
        return InflictionCharge().Charge;
    }

    /// <summary>
    /// Until the charge exists, the infliction's projected value is reported instead.
    /// </summary>
    public int ProjectedCharge(AbilityInstruction instruction, BasicSequence sequence)
    {
        if (Charge)
        {
            return Charge.GetValue();
        }

        return InflictionCharge().ProjectedCharge;
    }

    /// <summary>
    /// The mode is ignored. An existing charge is returned as it is; otherwise every call builds a
    /// new Charge from the projected value.
    /// </summary>
    public Charge GetCharge(ChargeReferralMode mode, BasicSequence sequence)
    {
        if (Charge)
        {
            return InflictionCharge().Charge;
        }
        return Charge.Instantiate(sequence, InflictionCharge().ProjectedCharge);
    }

    protected override IEnumerator Content()
    {
        if (Target() == null)
        {
            LogLine("InflictionSequence does not have target", LogType.unclean);
            yield break;
        }

        if (Target() is IHasHPConfig hasHP && hasHP.HPConfig.IsDead)
        {
            LogLine("Target is dead, does not apply status effect", LogType.unclean);
            yield break;
        }

        if (Target() is Module module)
        {
            ModularScreen.instance.focusConfig.Focus(module.Combatant);
        }

        // A charge already set on the infliction is kept. Otherwise it is pulled from the source
        // reference using the source's referral mode.
        if (!Charge)
        {
            InflictionCharge().Charge = (SourceCharge.chargeReference as IChargeReference).GetCharge(SourceCharge.referralMode, this);
            Charge.LogLine("Produced charge from source " + SourceCharge.chargeReference.Code, LogType.status);
        }

        // The absolute value is taken before any inversion, so with both flags set the source's
        // sign is dropped before inverting.
        if (SourceCharge.absoluteValue)
        {
            Charge.LogLine("Absolute value from " + Charge?.ToString(), LogType.status);
            Charge.value.Abs();
            Charge.LogLine("to " + Charge.GetValue().ToString(), LogType.status);
        }

        if (SourceCharge.invertValue)
        {
            Charge.LogLine("Invert charge from " + Charge.GetValue().ToString(), LogType.status);
            Charge.value.Invert();
            Charge.LogLine("to " + Charge.GetValue().ToString(), LogType.status);
        }

        name += Target().Code;

        // Hook listeners receive this sequence before any transformation or application.
        BasicManager<HookManager>.instance.beforeInfliction.Invoke(this);

        if (subSequences.Count > 0)
        {
            // OrderBy on a bool places false first, so ActionSequences that have a RackObject run
            // last. The sort is stable, so order within each group is kept.
            subSequences = subSequences.OrderBy(x => x is ActionSequence element && element.RackObject != null).ToList();
            yield return StartCoroutine(ResolveSubsequences());
        }

        // With ignoreTransformations set, both status-effect boons and skill boons are skipped.
        if (!InflictionCharge().ignoreTransformations)
        {
            if (Target() is IHasStatusEffects hasStatusEffects)
            {
                yield return StartCoroutine(ApplyTransformationsFromStatusEffects(hasStatusEffects));
            }

            if (Target() is ICombatant combatant)
            {
                // Only skills implementing IHasBoon are considered, and a null boon or one that is
                // not a BoonInflictionTransformation is skipped. Unlike status-effect boons, skill
                // boons are not filtered with MatchesType here.
                IEnumerable<Skill> skills = combatant.AbilityBucket().skills.Where(x => x is IHasBoon);
                foreach (Skill skill in skills)
                {
                    Boon boon = (skill as IHasBoon).Boon;
                    if (boon && boon is BoonInflictionTransformation transformation)
                    {
                        yield return StartCoroutine(transformation.TransformationSequence(this, InflictionCharge()));
                    }
                }
            }
        }

        // The target applies the charge as it stands after any transformations.
        yield return StartCoroutine(Target().InflictionConfig.InflictWith(this, InflictionCharge()));

        if (Timing().beforeResolution > 0)
        {
            yield return StartCoroutine(BasicManager<TimingManager>.instance.WaitForSeconds(Timing().beforeResolution));
        }

        if (subSequences.Count > 0)
        {
            yield return StartCoroutine(ResolveSubsequences());
        }

        //The check is done after all subsequences are called, as some
        //subsequences can spawn animation requests
        DeactivateAnimationCommands();

        // Only the counter matching the charge type is reset: HP for damage and healing, charge
        // for graviton infliction and dissipation, and power for power. Any other type resets
        // nothing.
        if (Target() is IHasHPConfig hasHPAtTheEnd 
        && InflictionCharge().Type is InflictionChargeType.damage or InflictionChargeType.healing)
        {
            hasHPAtTheEnd.HPConfig.CurrentlyReceivingDamageHealing = 0;
        }
        else if (Target() is IHasChargeConfig hasCharge 
        && InflictionCharge().Type is InflictionChargeType.gravitonInfliction or InflictionChargeType.gravDissipation)
        {
            hasCharge.ChargeConfig.CurrentlyReceivingCharge = 0;
        }
        else if (Target() is IHasPowerConfig hasPower
        && InflictionCharge().Type is InflictionChargeType.power)
        {
            hasPower.PowerConfig.CurrentlyReceivingPower = 0;
        }
        
        BasicManager<HookManager>.instance.afterInfliction.Invoke(this);

        if (subSequences.Count > 0)
        {
            yield return StartCoroutine(ResolveSubsequences());
        }

    }

    private IEnumerator ApplyTransformationsFromStatusEffects(IHasStatusEffects target) 
    {
        // Only StatusEffectBoon effects that are currently active and whose transformation matches
        // the infliction via MatchesType run. They run one after another in bucket order.
        foreach (StatusEffect statusEffect in target.StatusEffectBucket.StatusEffects.Where(x => x is StatusEffectBoon && x.DurationConfig.IsCurrentlyActive))
        {
            StatusEffectBoon asBoon = statusEffect as StatusEffectBoon;
            if (asBoon.Boon is BoonInflictionTransformation transformation && transformation.MatchesType(InflictionCharge())) 
            {
                yield return StartCoroutine(transformation.TransformationSequence(this, InflictionCharge()));
            }
        }
    }


    /// <summary>
    /// The text comes straight from the infliction.
    /// </summary>
    public override string ToString()
    {
        return InflictionCharge().ToString();
    }
}
