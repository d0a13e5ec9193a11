/*
 * Evaluates conditions as a conjunction. A null list, or a list of only null entries, counts as
 * met; null entries are skipped; otherwise every condition must be met for the sequence (the
 * current one when none is given) and the target.
 */
using System.Linq;
using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]
public struct ConditionConfig
{
    public List<Condition> conditions;

    public bool Met(BasicSequence sequence = null, Basic target = null)
    {
        if (conditions == null)
            return true;
        if (sequence == null)
            sequence = BasicManager<SequenceQueue>.instance.CurrentSequence;

        if (conditions.Where(x => x != null).ToList().Count == 0)
            return true;

        return conditions.Where(x => x != null).All(x => x.Met(sequence, target));
    }
}
