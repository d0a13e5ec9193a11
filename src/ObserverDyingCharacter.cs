/*
 * Captures the character whose death sequence it runs under, and serves that character as its
 * reference until a later death sequence executes it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObserverDyingCharacter : ObserverAbstract, IObjectReference {
    [SerializeField] private Basic _observedDyingCharacter;
    
    public override Basic GetProjectedReference(AbilityInstruction instruction, BasicSequence sequence) {
        return _observedDyingCharacter;
    }

    public override Basic GetReference(BasicSequence sequence) {
        return _observedDyingCharacter;
    }

    public override List<Basic> GetTargets(BasicSequence sequence) {
        return new List<Basic> {this.GetReference(sequence)};
    }
    
    public override void Execute(BasicSequence parentSequence, Basic injectedObject = null) {
        base.Execute(parentSequence, injectedObject);
        if(parentSequence is ActionElementSequenceCharacterDeath actionElementSequenceCharacterDeath){
            // Reads the death sequence's IHasHPConfig; an object that is not a Basic is stored as
            // null.
            this._observedDyingCharacter = actionElementSequenceCharacterDeath.IHasHPConfig as Basic;
            return;
        }
        // Under any other parent the error is logged and the previously observed character is
        // kept.
        Debug.LogError("ObserverDyingCharacter is not a child of an ActionElementSequenceCharacterDeath. parent is " + parentSequence.GetType(), this);
    }
}
