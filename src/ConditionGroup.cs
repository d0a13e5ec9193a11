/*
 * Groups a list of conditions with a flag that aborts the sequence if they are unfulfilled, plus
 * numeric comparison modes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum NumericCondition
{
    isEqual,
    isNotEqual,
    biggerThan,
    smallerThan
}

[Serializable]
public struct ConditionGroup
{
    public List<Condition> conditions;
    public bool abortSequenceIfUnfulfilled;
}
