/*
 * Adds a value to one tracked stat as soon as Execute runs, without queuing a subsequence. The
 * amount is read from _valueReference, as a charge when it implements IChargeReference and
 * otherwise as a value reference.
 */
using UnityEngine;

public class ActionElementStatsRaise : ActionElement{

    public StatsManager.StatId StatID;
    [SerializeField] private Basic _valueReference;

    StatValue GetStatValue() {
        return StatsManager.instance.StatValues[this.StatID];
    }

    public override void Execute(BasicSequence parentSequence, Basic injectedObject = null) {
        base.Execute(parentSequence, injectedObject);

        int value = 0;

        // Charge references take precedence, so an object that implements both interfaces is read
        // as a charge, requested in duplicate referral mode.
        if((_valueReference as IChargeReference) is IChargeReference chargeReference){
            value = chargeReference.GetCharge(ChargeReferralMode.duplicate, SequenceQueue.instance.CurrentSequence).GetValue();
            this.GetStatValue().Increment(value);
            return;
        }
        if((_valueReference as IValueReference) is IValueReference valueReference){
            value = valueReference.GetValue(SequenceQueue.instance.CurrentSequence).GetValue();
            this.GetStatValue().Increment(value);
            return;
        }
       
        
        // Reached when the reference is null or implements neither interface; the stat is left
        // unchanged.
        Debug.LogError($"[{nameof(ActionElementStatsRaise)}] Wrong reference type for value reference", this);
        
    }
}
