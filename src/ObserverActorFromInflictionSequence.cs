/*
 * Records the combatant of the action behind the infliction sequence it runs under, and then
 * serves that combatant as its reference, projected or not, whatever sequence is passed in.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObserverActorFromInflictionSequence : ObserverAbstract, IObjectReference {
    [SerializeField] private Basic _lastObservedCombatant;
    
    public override Basic GetProjectedReference(AbilityInstruction instruction, BasicSequence sequence) {
        return _lastObservedCombatant;
    }

    public override Basic GetReference(BasicSequence sequence) {
        return _lastObservedCombatant;
    }

    public override List<Basic> GetTargets(BasicSequence sequence) {
        return new List<Basic> {this.GetReference(sequence)};
    }
    
    public override void Execute(BasicSequence parentSequence, Basic injectedObject = null) {
        base.Execute(parentSequence, injectedObject);
        // Group sequences are checked first; under any other parent type the error is logged and
        // the previously stored combatant is kept.
        if(parentSequence is InflictionGroupSequence inflictionGroupSequence){
            // A combatant that is not a Basic is stored as null.
            this._lastObservedCombatant = inflictionGroupSequence.Action.Combatant as Basic;
            return;
        } 
        if(parentSequence is InflictionSequence inflictionSequence){
            this._lastObservedCombatant = inflictionSequence.Action.Combatant as Basic;
            return;
        } 
        Debug.LogError("ObserverInflictionGroupSequence is not a child of an InflictionGroupSequence or InflictionSequence. parent is " + parentSequence.GetType(), this);
    }
}
