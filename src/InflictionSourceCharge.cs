/*
 * Produces charge inflictions, each stamped with this source's type, flags and a projected charge.
 * Charge values come from chargeReference. ProjectedCharge reshapes the projected number with
 * absoluteValue and invertValue, while GetCharge passes the request through unchanged. The
 * charge-taking QueueSubSequence runs the inherited queuing, which sets the target, and then fills
 * in the actual charge that InstantiateInfliction leaves null.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class InflictionSourceCharge : InflictionSource, IChargeReference {

    [SerializeField]                    private InflictionChargeType type;
    /// <summary>
    /// FormerlySerializedAs keeps data saved under chargeSource loading into this field.
    /// </summary>
    [SerializeField] [FormerlySerializedAs("chargeSource" ) ] public    Basic                chargeReference;
    [SerializeField] public             ChargeReferralMode    referralMode;
    [SerializeField]                    public bool            absoluteValue = false;
    [SerializeField]                    public bool            invertValue = false;
    [SerializeField]                    private bool ignoreTransformations = false;
    [SerializeField]                    private bool ignoreAmplificationAndResistance = false;

    public int ProjectedCharge(AbilityInstruction instruction = null, BasicSequence sequence = null) {
        // With no sequence given, projection uses the queue's current sequence;
        // InstantiateInfliction takes this path when it has no instruction.
        if (sequence == null){
            sequence = SequenceQueue.instance.CurrentSequence;
        }

        if (this.chargeReference) {
            if (this.chargeReference is IChargeReference chargeReference) {
                int value = chargeReference.ProjectedCharge(instruction, sequence);
                // For example, a referenced projection of -3 becomes 3, and then -3 again if
                // invertValue is also set; with only invertValue set it becomes 3.
                if (this.absoluteValue) {
                    value = Mathf.Abs(value);
                }
                if (this.invertValue) {
                    value = -value;
                }
                return value;
            }        
        }
        // A missing or non-charge reference is logged at normal level and projects as 0.
        Debug.Log($"[{nameof(InflictionSourceCharge)}] Missing chargeSource or chargeSource does not implement {nameof(IChargeReference)}", this);
        return 0;
    }

    public Charge GetCharge(ChargeReferralMode mode, BasicSequence sequence) {
        if (this.chargeReference) {
            if (this.chargeReference is IChargeReference chargeReference) {
                return chargeReference.GetCharge(mode, sequence);
            }
        }
        Debug.Log($"[{nameof(InflictionSourceCharge)}] Missing chargeSource or chargeSource does not implement {nameof(IChargeReference)}", this);
        return null;
    }
    
    public InflictionSequence QueueSubSequence(BasicSequence parentSequence, Basic injectedObject = null, Charge charge = null) {
        // The charge given here replaces the null set by InstantiateInfliction; if no charge is
        // passed, it stays null.
        InflictionSequenceCharge inflictionSequence = base.QueueSubSequence(parentSequence, injectedObject) as InflictionSequenceCharge;
        inflictionSequence.InflictionCharge().Charge = charge;
        return inflictionSequence;
    }

    public override BasicSequence InstantiateSequence() {
        var gameObject          = new GameObject();
        var inflictionSequence  = gameObject.AddComponent<InflictionSequenceCharge>();
        inflictionSequence.Source = this;
        // InstantiateInfliction is called without an instruction, so the projected charge is
        // computed now, against the queue's current sequence.
        inflictionSequence.infliction = this.InstantiateInfliction();
        return inflictionSequence;
    }

    /// <summary>
    /// Create an infliction source specific sequence. Override to create a more specific infliction type.
    /// </summary>
    /// <returns></returns>
    public override Infliction InstantiateInfliction(AbilityInstruction abilityInstruction = null) {
        var inflictionCharge = ScriptableObject.CreateInstance("InflictionCharge") as InflictionCharge;
        inflictionCharge.inflictionSource = this;
        inflictionCharge.Charge = null;
        inflictionCharge.ProjectOntoTimeline = this.projectOntoTimeline;
        // An instruction makes the projection use that instruction and its own sequence.
        if(abilityInstruction){
            inflictionCharge.ProjectedCharge = this.ProjectedCharge(abilityInstruction, abilityInstruction.sequence);
        } else {
            inflictionCharge.ProjectedCharge = this.ProjectedCharge();
        }
        inflictionCharge.Type = this.type;
        inflictionCharge.ignoreTransformations = this.ignoreTransformations;
        inflictionCharge.ignoreAmplificationAndResistance = this.ignoreAmplificationAndResistance;
        return inflictionCharge;
    }
}
