/*
 * Exposes a target's HP as a charge source. The two lookups follow object references from
 * targetSource until they reach something with an HPConfig. ProjectedCharge reads that config's
 * current HP for previews, and GetCharge serves the charge kept in lastGrabbedHP.
 */
using UnityEngine;

public class ActionElementHPGrab: ActionElementQueuedSubsequence, IChargeReference
{
    public Basic targetSource;

    public Charge lastGrabbedHP;

    public ChargeReferralMode mode;

    public HPConfig GetProjectedReference(AbilityInstruction instruction, BasicSequence sequence)
    {
        Basic target = targetSource;

        // Each pass resolves one reference. The loop stops at the first object with an HPConfig,
        // or at one that is neither kind, including null, which then reaches the error branch.
        while (target is not IHasHPConfig && target is IObjectReference reference)
        {
            target = reference.GetProjectedReference(instruction, sequence);
        }

        if (target is IHasHPConfig hasHP)
        {
            return hasHP.HPConfig;
        }

        else
        {
            Debug.LogError("[ActionElementHPGrab] Target is not IHasHPConfig", this);
            return null;
        }
    }

    public HPConfig GetReference(BasicSequence sequence)
    {
        Basic target = targetSource;

        // This is the same walk as the projected lookup, but it goes through live references.
        while (target is not IHasHPConfig && target is IObjectReference reference)
        {
            target = reference.GetReference(sequence);
        }

        if (target is IHasHPConfig hasHP)
        {
            return hasHP.HPConfig;
        }

        else
        {
            Debug.LogError("[ActionElementHPGrab] Target is not IHasHPConfig", this);
            return null;
        }
    }
    public int ProjectedCharge(AbilityInstruction instruction, BasicSequence sequence)
    {
        HPConfig reference = GetProjectedReference(instruction, sequence);

        // A failed lookup becomes zero charge, so callers get a number instead of an error.
        if (reference != null)
        {
            return reference.CurrentHP;
        }

        return 0;
    }
    public Charge GetCharge(ChargeReferralMode mode, BasicSequence sequence)
    {
        if (!lastGrabbedHP)
        {
            return Charge.Instantiate(sequence, 0);
        }

        // The mode argument decides here, not the mode field. takeAway hands over the stored
        // charge and clears it, so a second takeAway gets the zero fallback. duplicate returns the
        // result of Duplicate, and any other mode returns the stored instance itself.
        if (mode == ChargeReferralMode.takeAway)
        {
            Charge charge = lastGrabbedHP;

            lastGrabbedHP = null;

            return charge;

        }
        else if (mode == ChargeReferralMode.duplicate)
        {
            return lastGrabbedHP.Duplicate(sequence);
        }
        else
        {
            return lastGrabbedHP;
        }
    }

    public override BasicSequence InstantiateSequence()
    {
        GameObject gameObject = new GameObject();

        ActionElementSequenceHPGrab actionElement = gameObject.AddComponent<ActionElementSequenceHPGrab>();

        actionElement.Source = this;

        return actionElement;
    }

}
