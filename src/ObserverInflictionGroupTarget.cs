/*
 * Keeps the target handed to it on each execution as its reference, while projections go through
 * the infliction group's target source.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObserverInflictionGroupTarget : ObserverAbstract {
    
    [SerializeField] private InflictionGroupSource          _inflictionGroup;
    [SerializeField] private Basic _lastTarget;

    public override Basic GetProjectedReference(AbilityInstruction instruction, BasicSequence sequence) {
        // Projection does not read _lastTarget; it asks the group's targetSource directly, so it
        // needs an assigned group whose target source is an IObjectReference.
        return (_inflictionGroup.targetSource as IObjectReference).GetProjectedReference(instruction, sequence);
    }

    public override Basic GetReference(BasicSequence sequence) {
        return this._lastTarget;
    }

    public override List<Basic> GetTargets(BasicSequence sequence) {
        return new List<Basic> {this.GetReference(sequence)};
    }

    
    public override void Execute(BasicSequence parentSequence, Basic injectedObject = null) {
        base.Execute(parentSequence, injectedObject);
        // Each run replaces the last target with the injected object, even when that object is
        // null.
        _lastTarget = injectedObject;
    }
}
