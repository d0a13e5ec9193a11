using System.Collections;
using UnityEngine;

public class ActionElementSequenceMaxHPSetter : ActionElementSequence
{
    public Basic targetReference;
    public Basic chargeReference;
    [SerializeField] protected HPConfig hpConfig;

    [SerializeField] protected Charge charge;
    protected override IEnumerator Content()
    {
        // Overwrites the target's base maximum HP with a charge read in scope mode, so the charge
        // is read, not taken away.
        name = "Roll Value Set Sequence ";

        hpConfig = ((targetReference as IObjectReference).GetReference(this) as Character).HPConfig;
        charge = (chargeReference as IChargeReference).GetCharge(ChargeReferralMode.scope, this);

        // Unlike the raise effect, no refresh of the maximum follows this assignment.
        hpConfig.baseMaxHP.Value = charge.GetValue();

        yield return null;
    }
}
