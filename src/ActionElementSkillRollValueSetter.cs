/*
 * Forwards charge queries for a skill-roll value step and builds its
 * ActionElementSequenceSkillRollValueSetter. ProjectedCharge asks chargeReference for its
 * projected charge, then optionally takes the absolute value and then negates it. GetCharge passes
 * the request through unchanged.
 */
using UnityEngine;

public class ActionElementSkillRollValueSetter : ActionElementQueuedSubsequence, IChargeReference {
    public Basic             targetReference;
    public Basic             chargeReference;
    public ChargeReferralMode referralMode;
    public bool               absoluteValue       = false;
    public bool               invertValue         = false;
    public bool               ignoreTransformations = false;
    public bool               ignoreAmplificationAndResistance = false;
    public string skillCode;
    public string rollCode;

    public int ProjectedCharge(AbilityInstruction instruction, BasicSequence sequence = null) {
        // With no sequence given, the projection resolves against the sequence the SequenceQueue
        // is currently running.
        if (sequence == null){
            sequence = SequenceQueue.instance.CurrentSequence;
        }

        if (this.chargeReference) {
            if (this.chargeReference is IChargeReference chargeReference) {
                int value = chargeReference.ProjectedCharge(instruction, sequence);
                // The absolute value is taken before inversion, so with both flags set, both -4
                // and 4 yield -4.
                if (this.absoluteValue) {
                    value = Mathf.Abs(value);
                }
                if (this.invertValue) {
                    value = -value;
                }
                return value;
            }
        }
        // A missing or non-charge reference projects as 0 instead of throwing.
        Debug.LogError($"[{nameof(ActionElementSkillRollValueSetter)}] Missing chargeSource or chargeSource does not implement {nameof(IChargeReference)}", this);
        return 0;
    }

    public Charge GetCharge(ChargeReferralMode mode, BasicSequence sequence) {
        if (this.chargeReference) {
            if (this.chargeReference is IChargeReference chargeReference) {
                return chargeReference.GetCharge(mode, sequence);
            }
        }

        // Here the failure yields a null Charge, so callers must check the result.
        Debug.LogError($"[{nameof(ActionElementSkillRollValueSetter)}] Missing chargeSource or chargeSource does not implement {nameof(IChargeReference)}", this);
        return null;
    }

    public override BasicSequence InstantiateSequence() {
        var gameObject                       = new GameObject();
        var actionElementSkillRollValueSetter = gameObject.AddComponent<ActionElementSequenceSkillRollValueSetter>();
        actionElementSkillRollValueSetter.Source = this;
        return actionElementSkillRollValueSetter;
    }
}
