/*
 * Adds a charge value, optionally negated, to a PowerConfig resolved through the
 * ActionElementPowerRaise reference. While the delay and subsequences run, it also records that
 * amount as currently being received. The receiving counter is reset to 0 at the end, but
 * CurrentPower keeps the change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ActionElementSequencePowerRaise : ActionElementSequence
{
    public ActionElementPowerRaise PowerRaise => ActionElement as ActionElementPowerRaise;

    public PowerConfig GetPowerConfig(BasicSequence sequence)
    {
        return PowerRaise.GetReference(sequence);
    }

    /// <summary>
    /// This delegates to the element, so the sequence reports the element's action.
    /// </summary>
    public override Action Action => PowerRaise.Action;

    public override void Start()
    {
        base.Start();
        name = "Power Raise onto ";
    }

    protected override IEnumerator Content()
    {
        // The reference is resolved again on every GetPowerConfig call. A null result ends the
        // sequence before any value changes.
        if(GetPowerConfig(this) == null)
        {
            LogLine("ActionElementSequencePowerRaise does not have target", LogType.unclean);
            yield break;
        }

        name += GetPowerConfig(this).ToString();
        
        PowerConfig powerConfig = GetPowerConfig(this);
        int difference = (PowerRaise.chargeSource as IChargeReference).GetCharge(PowerRaise.referralMode, this).GetValue() ;

        if (PowerRaise.invertValue)
        {
            // With invertValue set, a charge of 3 lowers power by 3 instead of raising it.
            difference = -difference;
        }

        powerConfig.CurrentlyReceivingPower += difference;
        powerConfig.CurrentPower += difference;

        // The onMightRaise hook fires only for a positive change, so zero or a lowered value does
        // not invoke it.
        if(difference > 0)
        {
            BasicManager<HookManager>.instance.onMightRaise.Invoke(this);
        }

        if (Timing().beforeResolution > 0)
        {
            yield return StartCoroutine(BasicManager<TimingManager>.instance.WaitForSeconds(Timing().beforeResolution));
        }

        if(subSequences.Count > 0)
        {
            yield return StartCoroutine(ResolveSubsequences());
        }

        // The reset comes after the subsequences, so they can still see the pending amount.
        powerConfig.CurrentlyReceivingPower = 0;
    }
}
