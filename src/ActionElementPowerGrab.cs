/*
 * Exposes a target's power as a charge source. The projected lookup follows object references from
 * targetSource to something with a PowerConfig, and ProjectedCharge reads its current power. The
 * live lookup returns the object it reaches, and GetCharge serves lastGrabbedPower by the
 * requested mode. QueueSubSequence gives the queued step the injected object as its target.
 */
using UnityEngine;

public class ActionElementPowerGrab: ActionElementQueuedSubsequence, IChargeReference
{
    public Basic targetSource;

    public Charge lastGrabbedPower;

    public ChargeReferralMode mode;

    public PowerConfig GetProjectedReference(AbilityInstruction instruction, BasicSequence sequence)
    {
        Basic target = targetSource;

        // The walk stops at the first object with a PowerConfig or at one that is not a reference.
        // A null result and a wrong type each get their own warning below.
        while (target is not IHasPowerConfig && target is IObjectReference reference)
        {
            target = reference.GetProjectedReference(instruction, sequence);
        }

        if (!target) 
        {
            Debug.LogWarning("[ActionElementPowerGrab] Target is null", this);

            return null;
        }

        if (target is IHasPowerConfig hasPower)
        {
            return hasPower.PowerConfig;
        }
        else
        {
            Debug.LogWarning($"[ActionElementPowerGrab] Target {target} is not IHasPowerConfig", this);
            return null;
        }
    }

    public Basic GetReference(BasicSequence sequence)
    {
        Basic target = targetSource;

        // Unlike the projected lookup, this returns whatever object the walk ends on, without
        // checking for a PowerConfig and without logging.
        while (target is not IHasPowerConfig && target is IObjectReference reference)
        {
            target = reference.GetReference(sequence);
        }
        return target;
    }

    public int ProjectedCharge(AbilityInstruction instruction, BasicSequence sequence)
    {
        PowerConfig reference = GetProjectedReference(instruction, sequence);

        // A null end and a wrong-type end both give a null config, so the preview shows 0.
        if (reference != null)
        {
            return reference.CurrentPower;
        }

        return 0;
    }

    public Charge GetCharge(ChargeReferralMode mode, BasicSequence sequence)
    {
        if (!lastGrabbedPower)
        {
            Debug.LogError("[ActionElementPowerGrab] PowerGrab has not been instantiated, returning 0", this);
            return Charge.Instantiate(sequence, 0);
        }

        // takeAway clears lastGrabbedPower, so the stored charge is handed out once. duplicate
        // returns a copy, and any other mode shares the stored instance.
        if (mode == ChargeReferralMode.takeAway)
        {
            Charge charge = lastGrabbedPower;

            lastGrabbedPower = null;

            return charge;

        }
        else if (mode == ChargeReferralMode.duplicate)
        {
            return lastGrabbedPower.Duplicate(sequence);
        }
        else
        {
            return lastGrabbedPower;
        }
    }

    public override BasicSequence QueueSubSequence(BasicSequence parentSequence, Basic injectedObject)
    {
        ActionElementSequencePowerGrab sequence = base.QueueSubSequence(parentSequence, injectedObject) as ActionElementSequencePowerGrab;
        sequence.target = injectedObject;
        return sequence;
    }

    public override BasicSequence InstantiateSequence()
    {
        GameObject gameObject = new GameObject();

        ActionElementSequencePowerGrab actionElement = gameObject.AddComponent<ActionElementSequencePowerGrab>();
        actionElement.Source = this;

        return actionElement;
    }

}
