/*
 * Offers plasma as a charge source. ProjectedCharge reads the current plasma from the economy
 * manager for previews. QueueSubSequence gives the queued step the injected object as its target,
 * and GetCharge serves the stored charge.
 */
using UnityEngine;

public class ActionElementPlasmaGrab: ActionElementQueuedSubsequence, IChargeReference
{
    public Charge lastGrabbedCharge;

    public ChargeReferralMode mode;

    public int ProjectedCharge(AbilityInstruction instruction, BasicSequence sequence)
    {
        return BasicManager<EconomyManager>.instance.Plasma;
    }

    public override BasicSequence QueueSubSequence(BasicSequence parentSequence, Basic injectedObject)
    {
        ActionElementSequencePlasmaGrab  sequence = base.QueueSubSequence(parentSequence, injectedObject) as ActionElementSequencePlasmaGrab;
        // There is no type check, so any injected object is kept, null included.
        sequence.target = injectedObject;
        return sequence;
    }

    public override BasicSequence InstantiateSequence()
    {
        GameObject gameObject = new GameObject();

        ActionElementSequencePlasmaGrab actionElement = gameObject.AddComponent<ActionElementSequencePlasmaGrab>();
        actionElement.Source = this;

        return actionElement;
    }

    public Charge GetCharge(ChargeReferralMode mode, BasicSequence sequence)
    {
        // While nothing is stored, callers get an error log and a new charge with value 0, never
        // null.
        if (!lastGrabbedCharge)
        {
            Debug.LogError("[ActionElementPlasmaGrab] Plasma Grab has not been instantiated, returning 0", this);
            return Charge.Instantiate(sequence, 0);
        }

        // takeAway empties the stored slot, so the next call falls back to zero. duplicate returns
        // a copy, and the default returns the stored instance.
        if (mode == ChargeReferralMode.takeAway)
        {
            Charge charge = lastGrabbedCharge;

            lastGrabbedCharge = null;

            return charge;

        }
        else if (mode == ChargeReferralMode.duplicate)
        {

            return lastGrabbedCharge.Duplicate(sequence);
        }
        else
        {

            return lastGrabbedCharge;
        }

    }
}
