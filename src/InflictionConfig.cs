/*
 * Sends an infliction to the config that handles it on the target entity. Charge inflictions go by
 * type to HP, graviton charge or power, and status-effect inflictions go to the status-effect
 * bucket. It also reports whether this target is hit by the sequence now running.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;

// To be attached to an object that can be inflicted with a non-timeline affecting infliction
// e.g. can be hurt, get power drain, etc.
// but not grav charge, imprints, etc.
public class InflictionConfig : BasicConfig
{
    /// <summary>
    /// A flag only; nothing in this class reads it.
    /// </summary>
    [SerializeField]
    [FormerlySerializedAs("cannotBeTargeted")]
    public bool CannotBeTargeted = false;

    /// <summary>
    /// Holds the projection component that applies modifiers to inflictions aimed at this target.
    /// </summary>
    public InflictionConfigIncomingInflictionsProjection projection;

    public IInflictable IInflictable => Entity as IInflictable;
    /// <summary>
    /// True only while the queue's current sequence exists and is unfinished, and either targets
    /// this entity alone or lists it in a group's targets.
    /// </summary>
    public bool IsTargetOfCurrentInfliction()
    {
        return BasicManager<SequenceQueue>.instance.CurrentSequence
            && !BasicManager<SequenceQueue>.instance.CurrentSequence.IsFinished() &&
            (BasicManager<SequenceQueue>.instance.CurrentSequence as InflictionSequence is InflictionSequence inflictionSequence && inflictionSequence.Target() == IInflictable
            || BasicManager<SequenceQueue>.instance.CurrentSequence as InflictionGroupSequence is InflictionGroupSequence groupInflictionSequence && groupInflictionSequence.Targets.Contains(IInflictable)
        );
    }


    // ================= Methods =================

    public virtual IEnumerator InflictWith(InflictionSequence inflictionSequence, InflictionCharge infliction)
    {
        // Only the graviton branch waits on a nested coroutine; the other branches complete at
        // once.
        if (inflictionSequence is InflictionSequenceCharge inflictionSequenceCharge)
        {
            // The non-short-circuit | evaluates both comparisons, with the same result as ||.
            if (infliction.Type == InflictionChargeType.damage | infliction.Type == InflictionChargeType.healing)
            {
                if (IInflictable is IHasHPConfig hasHPConfig)
                {
                    hasHPConfig.HPConfig.InflictWith(inflictionSequenceCharge, infliction);
                }
                else
                {
                    Debug.LogError(IInflictable.Code + " does not implement IHasHPConfig");
                }
            }
            else if (infliction.Type == InflictionChargeType.gravitonInfliction | infliction.Type == InflictionChargeType.gravDissipation)
            {
                if (IInflictable is IHasChargeConfig hasChargeConfig)
                {
                    // Waits until the graviton infliction, sub-sequences included, has fully
                    // resolved.
                    yield return StartCoroutine(hasChargeConfig.ChargeConfig.InflictWith(inflictionSequenceCharge, infliction));
                }
                else
                {
                    Debug.LogError(IInflictable.Code + " does not implement IHasChargeConfig");
                }
            }
            else if (infliction.Type == InflictionChargeType.power)
            {
                if (IInflictable is IHasPowerConfig hasPowerConfig)
                {
                    hasPowerConfig.PowerConfig.InflictWith(inflictionSequenceCharge, infliction);
                }
                else
                {
                    Debug.LogError(IInflictable.Code + " does not implement IHasChargeConfig");
                }
            }
        }
        else if (inflictionSequence is InflictionSequenceStatusEffect)
        {
            var inflictionStatusEffectSequence = inflictionSequence as InflictionSequenceStatusEffect;
            // A charge infliction with a type not matched above does nothing and logs nothing.
            if (IInflictable is IHasStatusEffects hasStatusEffect)
            {
                hasStatusEffect.StatusEffectBucket.InflictWith(inflictionStatusEffectSequence.Infliction);
            }
            else
            {
                Debug.LogError(IInflictable.Code + " does not implement IHasStatusEffects");
            }
        }
        else
        {
            // Any other sequence type is logged and skipped.
            Debug.LogWarning(inflictionSequence.ToString() + " of unknown infliction type");
        }
    }
}
