/*
 * Captures the power held by a target as a new Charge when the sequence runs, and stores it both
 * on this sequence and on the ActionElementPowerGrab element as lastGrabbedPower. It then waits
 * out the element's pre-resolution delay. The target is resolved through the element's reference
 * only when none was assigned beforehand.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActionElementSequencePowerGrab : ActionElementSequence
{
    [SerializeField]
    public Basic target = null;
    public Charge grabbedPower;

    public ActionElementPowerGrab PowerGrab()
    {
        return ActionElement as ActionElementPowerGrab;
    }

    protected override IEnumerator Content()
    {
        name = "Power Grab Sequence ";

        // GrabPower returns null for an unhandled mode or for a target without IHasPowerConfig,
        // and that null is still written to lastGrabbedPower.
        grabbedPower = GrabPower();
        PowerGrab().lastGrabbedPower = grabbedPower;

        // This is appended after GrabPower because GrabPower may fill target from the reference.
        if (target) name += target.Code;

        if (Timing().beforeResolution > 0)
        {
            yield return StartCoroutine(BasicManager<TimingManager>.instance.WaitForSeconds(Timing().beforeResolution));
        }
    }

    protected Charge GrabPower()
    {
        if (!target)
        {
            target = PowerGrab().GetReference(this);
        }

        if (target is IHasPowerConfig c)
        {
            // Both scope and duplicate build a fresh Charge from the current power and leave the
            // source untouched, so power 5 gives a charge of 5 and the source stays at 5.
            if (PowerGrab().mode == ChargeReferralMode.scope | PowerGrab().mode == ChargeReferralMode.duplicate)
            {
                return Charge.Instantiate(this, c.PowerConfig.CurrentPower);
            }
            else if (PowerGrab().mode == ChargeReferralMode.takeAway)
            {
                // takeAway copies the value before zeroing the source, so power 5 gives a charge
                // of 5 and leaves the source at 0.
                Charge newCharge = Charge.Instantiate(this, c.PowerConfig.CurrentPower);
                c.PowerConfig.CurrentPower = 0;
                return newCharge;
            }
            Debug.LogError(string.Format("[ActionElementSequencePowerGrab] Power Grab Mode {0} not implemented", PowerGrab().mode), this);
            return null;
        }
        Debug.LogError("[ActionElementSequenceChargeGrab] Power Grab Target " + (target ? target.Code : "none") + " does not implement IhasPowerConfig", this);
        return null;
    }
}
