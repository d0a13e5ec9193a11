/*
 * Resolves which power configuration a power-raise step targets, and passes charge queries on to a
 * separate charge source. GetReference follows targetSource through object references until it
 * reaches something with a PowerConfig. ProjectedCharge and GetCharge both delegate to
 * chargeSource, and ProjectedCharge can also negate the result. InstantiateSequence builds the
 * ActionElementSequencePowerRaise that the inherited QueueSubSequence attaches to a parent
 * sequence.
 */
using UnityEngine;

public class ActionElementPowerRaise : ActionElementQueuedSubsequence, IChargeReference {
    public Basic                targetSource;
    [SerializeField]           public  Basic  chargeSource;
    [SerializeField] public    ChargeReferralMode  referralMode;
    public                     bool           invertValue;

    public PowerConfig GetReference(BasicSequence sequence) {
        Basic reference = this.targetSource;

        // Each hop asks the current object reference for its target within this sequence. The loop
        // stops at the first IHasPowerConfig, or at the first object that is neither that nor an
        // object reference (including null), which then falls to the error branch.
        while(!(reference is IHasPowerConfig) && reference is IObjectReference objectReference) {
            reference = objectReference.GetReference(sequence);
        }

        if (reference is IHasPowerConfig hasPowerConfig) {
            return hasPowerConfig.PowerConfig;
        } else {
            Debug.LogError($"[{nameof(ActionElementPowerRaise)}] Target is not {nameof(IHasPowerConfig)}", this);
            return null;
        }
    }

    public int ProjectedCharge(AbilityInstruction instruction, BasicSequence sequence) {
        if (this.chargeSource) {
            if (this.chargeSource is IChargeReference chargeReference) {
                int value = chargeReference.ProjectedCharge(instruction, sequence);
                // invertValue flips only the projected number, so 5 becomes -5; GetCharge below
                // returns the source's charge unchanged.
                if (this.invertValue) {
                    value = -value;
                }
                return value;
            }
        }

        Debug.LogError($"[{nameof(ActionElementPowerRaise)}] Missing chargeSource or chargeSource does not implement {nameof(IChargeReference)}", this);
        return 0;
    }

    public Charge GetCharge(ChargeReferralMode mode, BasicSequence sequence) {
        if (this.chargeSource) {
            if (this.chargeSource is IChargeReference chargeReference) {
                return chargeReference.GetCharge(mode, sequence);
            }
        }

        Debug.LogError($"[{nameof(ActionElementPowerRaise)}] Missing chargeSource or chargeSource does not implement {nameof(IChargeReference)}", this);
        return null;
    }

    public override BasicSequence InstantiateSequence() {
        var gameObject = new GameObject();
        var actionElementSequencePowerRaise = gameObject.AddComponent<ActionElementSequencePowerRaise>();
        actionElementSequencePowerRaise.Source = this;
        return actionElementSequencePowerRaise;
    }
}
