using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// This action element allows for the queuing of sequences rather than instantaneous execution
/// - Why do we use the action element for this rather than the action directly?
///   - Actions are intended to reflect "action", not "action execution" - even tho an action contains an "action element" - namely us - that generates a descendant sequence
/// - Derive from this class to instantiate a subsequence such as an infliction or wire creation and process it through the push and pull, give it a chance to talk to the appropriate objects.
/// </summary>
public class ActionElementQueuedSubsequence : ActionElement, ISequenceSource, IHasConditions {
    [SerializeField] [FormerlySerializedAs("action")                   ] private Action                   _action                   = default;
    [SerializeField] [FormerlySerializedAs("animationCommandsOnStart") ] private List<AnimationCommand>   _animationCommandsOnStart = new List<AnimationCommand>();
    [SerializeField] [FormerlySerializedAs("animationCommandsOnEnd")   ] private List<AnimationCommand>   _animationCommandsOnEnd   = new List<AnimationCommand>();
    [SerializeField] [FormerlySerializedAs("timing")                   ] public  TimingSequence           _timing                   = default;
    [SerializeField] [FormerlySerializedAs("conditionConfig")          ] private ConditionConfig           _conditionConfig          = default;

    public             Action                   Action                   { get { return this._action;                   } }
    public             TimingSequence           Timing                   { get { return this._timing;                   } }
    public             ConditionConfig          ConditionConfig          { get { return this._conditionConfig;          } }
    public             List<AnimationCommand>   AnimationCommandsOnStart { get { return this._animationCommandsOnStart; } }
    public             List<AnimationCommand>   AnimationCommandsOnEnd   { get { return this._animationCommandsOnEnd;   } }

    /// <summary>
    /// Creates the subsequence and attaches it under parentSequence with a cloned SequenceTree, so
    /// each subsequence can change its tree without touching the parent's.
    /// </summary>
    public virtual BasicSequence QueueSubSequence(BasicSequence parentSequence,  Basic injectedObject = null) {
        var subsequence                 = this.InstantiateSequence() as ActionElementSequence;

        // Without a parent or a tree the subsequence is still returned but never added, so it only
        // runs if the caller queues it elsewhere.
        if (subsequence && parentSequence && parentSequence.SequenceTree != null) {
            subsequence.SequenceTree        = parentSequence.SequenceTree.Clone();
            // Set after cloning so the copy, not the parent's own tree, points back to the parent.
            subsequence.SequenceTree.parentSequence = parentSequence;
            parentSequence.AddSubSequence(subsequence);
        } else {
            Debug.LogWarning("No parent sequence", this);
        }
        return subsequence;
    }

    /// <summary>
    /// Override in derived elements to create a more specific sequence type; the base creates a
    /// plain ActionElementSequence on a new GameObject.
    /// </summary>
    public virtual BasicSequence InstantiateSequence() {
        var gameObject = new GameObject();
        var actionElementSequence = gameObject.AddComponent<ActionElementSequence>();
        actionElementSequence.Source = this;
        return actionElementSequence;
    }

}
