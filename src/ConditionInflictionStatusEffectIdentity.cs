/*
 * True when the sequence inflicts a status effect whose config is one of the listed configs; an
 * empty list or a sequence that is not a status-effect infliction gives false.
 */
using System.Collections.Generic;
using TimeLoop;
using UnityEngine;
using UnityEngine.Serialization;

public class ConditionInflictionStatusEffectIdentity : Condition
{
    [SerializeField] private List<StatusEffectConfig> _statusEffectConfigsToLookFor = new List<StatusEffectConfig>();

    public override bool Met(BasicSequence sequence, Basic target = null)
    {
        InflictionSequenceStatusEffect sequenceStatusEffect = sequence as InflictionSequenceStatusEffect;
        return sequenceStatusEffect != null && _statusEffectConfigsToLookFor.Contains(sequenceStatusEffect.Infliction.StatusEffectConfig);
    }
}
