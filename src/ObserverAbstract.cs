/*
 * Base for observer elements that act as object references. By default they reference nothing and
 * Execute does nothing. GetTargets wraps GetReference in a one-item list, which therefore holds
 * null, rather than being empty, when there is no reference.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class ObserverAbstract : ActionElement, IObjectReference {

    public virtual Basic GetProjectedReference(AbilityInstruction instruction, BasicSequence sequence) {
        return null;
    }

    public virtual Basic GetReference(BasicSequence sequence) { 
        return null;

    }

    public virtual List<Basic> GetTargets(BasicSequence sequence) {
        return new List<Basic> {this.GetReference(sequence)};
    }

    public override void Execute(BasicSequence parentSequence, Basic injectedObject = null) {}
}
