/*
 * Finds and stores the infliction group sequence linked to the sequence it runs under, then
 * returns it as its reference. When it runs directly under a group, it keeps that group; when it
 * runs under a single infliction sequence, it asks that sequence for its group.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObserverInflictionGroupSequence : ObserverAbstract, IObjectReference {
    
    [SerializeField] private InflictionGroupSequence _observedInflictionGroupSequence;

    public override Basic GetProjectedReference(AbilityInstruction instruction, BasicSequence sequence) {
        return _observedInflictionGroupSequence;
    }

    public override Basic GetReference(BasicSequence sequence) {
        return _observedInflictionGroupSequence;
    }

    public override List<Basic> GetTargets(BasicSequence sequence) {
        return new List<Basic> {this.GetReference(sequence)};
    }
    
    public override void Execute(BasicSequence parentSequence, Basic injectedObject = null) {
        base.Execute(parentSequence, injectedObject);
        if(parentSequence is InflictionGroupSequence inflictionGroupSequence){
            this._observedInflictionGroupSequence = inflictionGroupSequence;
            return;
        } 
        if(parentSequence is InflictionSequence inflictionSequence){
            // Whatever InflictionGroupSequence() returns is stored as it is, including null.
            this._observedInflictionGroupSequence = inflictionSequence.InflictionGroupSequence();
            return;
        } 
        // Other parents only cause an error to be logged, and the previously stored group stays.
        Debug.LogError("ObserverInflictionGroupSequence is not a child of an InflictionGroupSequence or InflictionSequence. parent is " + parentSequence.GetType(), this);
    }
}
