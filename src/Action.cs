/*
 * A concrete action holding a list of ActionElements, global relevance flags and a separate set of
 * conditions used only for projection. In projection it checks conditionsForProjection, and every
 * other factuality falls back to the base ConditionConfig check. Queuing builds an ActionSequence.
 * When a parent exists, the sequence gets a clone of the parent's tree and is attached as a
 * sub-sequence; with no parent it only logs a warning and still returns the unattached sequence.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public class Action : ActionAbstract
{
    [UnityEngine.SerializeField, UnityEngine.Serialization.FormerlySerializedAs("actionElements")] 
    protected List<ActionElement> _actionElements = new List<ActionElement> ();
    
    public List<ActionElement> ActionElements => _actionElements;
    
    [SerializeField]
    public ActionGlobalRelevance globalRelevance = new ActionGlobalRelevance ();
    
    [SerializeField]
    protected ConditionConfig conditionsForProjection;
    public bool ignoreInTimelineProjection;
    
    public ConditionConfig ConditionsForProjection()
    {
        return conditionsForProjection;
    }

    public override bool CanBeExecuted(ActionFactuality factuality, BasicSequence sequence = null)
    {
        switch (factuality)
        {
            case ActionFactuality.projection:
                // There is no null guard here, so conditionsForProjection must be assigned before
                // any projection check runs.
                return ConditionsForProjection().Met(sequence);
            default:
                return base.CanBeExecuted(factuality, sequence);
        }
    }

    public override BasicSequence QueueSubSequence(BasicSequence parentSequence, Basic injectedObject = null)
    {
        var commandSequence = InstantiateSequence() as ActionSequence;
        if (parentSequence)
        {
            commandSequence.SequenceTree = parentSequence.SequenceTree.Clone();
            commandSequence.SequenceTree.parentSequence = parentSequence;
            parentSequence.AddSubSequence(commandSequence);
        }
        else
        {
            // The sequence is still returned, but it has no tree and no parent, so callers receive
            // an unlinked ActionSequence.
            Debug.LogWarning($"No parent sequence for {name}", this);
        }
        return commandSequence;
    }

    public override BasicSequence InstantiateSequence()
    {
        var gameObject = new GameObject ();
        var commandSequence = gameObject.AddComponent<ActionSequence> ();
        commandSequence.Source = this;
        return commandSequence;
    }
}
