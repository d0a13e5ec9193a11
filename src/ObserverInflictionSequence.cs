/*
 * Remembers the infliction sequence it last ran under, and serves it both as an object reference
 * and, when that sequence carries charge, as a charge reference. Charge queries are forwarded to
 * the remembered sequence. When there is none, or it has no charge, they return 0 or null.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObserverInflictionSequence : ObserverAbstract, IObjectReference, IChargeReference {
    [SerializeField] private InflictionSequence _lastObservedInflictionSequence;

    public int ProjectedCharge(AbilityInstruction instruction, BasicSequence sequence) {
        // This uses Unity's object test, so a destroyed sequence counts as absent.
        if(this._lastObservedInflictionSequence){
            if(_lastObservedInflictionSequence is InflictionSequenceCharge inflictionSequenceCharge){
                return inflictionSequenceCharge.ProjectedCharge(instruction, sequence);
            }
        }
        return 0;
    }

    public Charge GetCharge(ChargeReferralMode mode, BasicSequence sequence) {
        if(this._lastObservedInflictionSequence){
            if(_lastObservedInflictionSequence is InflictionSequenceCharge inflictionSequenceCharge){
                return inflictionSequenceCharge.GetCharge(mode, sequence);
            }
        }
        return null;
    }
    
    public override Basic GetProjectedReference(AbilityInstruction instruction, BasicSequence sequence) {
        return this._lastObservedInflictionSequence;
    }

    public override Basic GetReference(BasicSequence sequence) {
        return this._lastObservedInflictionSequence;
    }

    public override List<Basic> GetTargets(BasicSequence sequence) {
        return new List<Basic> {this.GetReference(sequence)};
    }

    public override void Execute(BasicSequence parentSequence, Basic injectedObject = null) {
        base.Execute(parentSequence, injectedObject);
        if(parentSequence is InflictionSequence inflictionSequence){
            // The stored sequence changes only here; a parent of the wrong type leaves the earlier
            // one in place.
            this._lastObservedInflictionSequence = inflictionSequence;
        } else {
            Debug.LogWarning("ObserverInflictionGroupSequence is not a child of an InflictionSequence. parent is " + parentSequence.GetType(), this);
            return;
        }
    }
}
