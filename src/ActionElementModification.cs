/*
 * Creates the modification step and gives it a charge drawn from chargeConfig in scope mode, with
 * the new step passed as the sequence. chargeConfig must be assigned.
 */
using UnityEngine;

public class ActionElementModification : ActionElementQueuedSubsequence
{
    public ModuleModificationConfig modificationConfig;
    public GravitonChargeConfig chargeConfig;


    public override BasicSequence InstantiateSequence()
    {
        GameObject gameObject = new GameObject();

        ActionElementSequenceModification actionElement = gameObject.AddComponent<ActionElementSequenceModification>();
        actionElement.Source = this;

        actionElement.charge = chargeConfig.GetCharge(ChargeReferralMode.scope,actionElement);

        return actionElement;
    }
}
