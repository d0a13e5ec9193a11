/*
 * Queues a status-effect removal sequence and gives it, when it is created, this element's status
 * effect as the instance to remove.
 */
using UnityEngine;

public class ActionElementStatusEffectRemoval : ActionElementQueuedSubsequence{
    
    public StatusEffect statusEffect;

    public override BasicSequence InstantiateSequence() {
        var gameObject = new GameObject();
        var sequence = gameObject.AddComponent<ActionElementSequenceStatusEffectRemoval>();
        sequence.Source = this;
        sequence.StatusEffectInstance = this.statusEffect;
        return sequence;
    }

}
