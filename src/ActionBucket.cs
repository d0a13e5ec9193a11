/*
 * Picks the first non-null listed action that can execute, using the current sequence when none is
 * given, and returns null when none qualifies.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ActionBucket : BasicConfig
{
    public List<Action> actions = new List<Action>();

    public virtual Action PickAction(ActionFactuality factuality, BasicSequence sequence = null)
    {
        if (!sequence)
        {
            sequence = SequenceQueue.instance.CurrentSequence;
        }
            
        return actions.Where(x => x != null && x.CanBeExecuted(factuality, sequence)).FirstOrDefault();
    }
}
