/*
 * Base for elements that queue an infliction. Each sequence it builds carries a newly created
 * Infliction that points back at this source, and queuing then sets that infliction's target.
 * Subclasses override InstantiateInfliction for a more specific infliction and InstantiateSequence
 * for a more specific sequence.
 */
using UnityEngine;

public abstract class InflictionSource : ActionElementQueuedSubsequence {
    public bool projectOntoTimeline;
    
    public override BasicSequence QueueSubSequence(BasicSequence parentSequence, Basic injectedObject = null) {
        // injectedObject is not passed to the base call; it becomes the infliction's target
        // instead, and anything that is not IInflictable leaves Target null.
        InflictionSequence inflictionSequence = base.QueueSubSequence(parentSequence) as InflictionSequence;
        inflictionSequence.infliction.Target = injectedObject as IInflictable;
        return inflictionSequence;
    }

    public override BasicSequence InstantiateSequence() {
        var gameObject                  = new GameObject();
        var inflictionSequence          = gameObject.AddComponent<InflictionSequence>();
        inflictionSequence.Source       = this;
        inflictionSequence.infliction   = this.InstantiateInfliction();
        return inflictionSequence;
    }

    /// <summary>
    /// Create an infliction source specific sequence. Override to create a more specific infliction type.
    /// </summary>
    /// <returns></returns>
    public virtual Infliction InstantiateInfliction(AbilityInstruction abilityInstruction = null) {
        // The instance is created by type name, so the string must match an existing
        // ScriptableObject class.
        var infliction               = ScriptableObject.CreateInstance("Infliction") as Infliction;
        infliction.ProjectOntoTimeline = this.projectOntoTimeline;
        infliction.inflictionSource  = this;
        return infliction;
    }
}
