/*
 * Rolls the modification value from a weighted list when the boon is generated, and tells the
 * module and its status effects that they changed.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoonModuleModificationMutation : BoonModuleModification
{
    [SerializeField]
    public List<MutationChance> mutationChance = new List<MutationChance>();

    public override void OnGeneration()
    {
        base.OnGeneration();
        RandomizeValue();
    }

    public void RandomizeValue()
    {
        if (mutationChance.Count == 0)
        {
            return;
        }
        
        // Chances are cumulative: with 0.5, 0.3 and 0.2, a roll of 0.65 passes 0.5, stops at 0.8
        // and picks the second value; if the chances sum below the roll, the value stays
        // unchanged.
        float randomFloat = Random.Range(0f, 1f);
        float totalChance = 0;

        foreach (MutationChance item in mutationChance)
        {
            totalChance += item.chance;
            if (randomFloat <= totalChance)
            {
                modification.Value = item.value;
                break;
            }
        }

        // Notifications go out only when the carrier is a status effect boon.
        if (Carrier() is StatusEffectBoon statusEffectBoon)
        {
            statusEffectBoon.AttachedTo.StatusEffectBucket.statusChanged.Invoke();
            if (statusEffectBoon.AttachedTo is Module module)
            {
                module.modificationConfig.ModificationChanged.Invoke();
            }
        }
    }
}
