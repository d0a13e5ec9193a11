/*
 * Sets a referenced character's base maximum HP to the value of a charge resolved in scope mode,
 * then calls RefreshMaxHP. The target must be a Character. A charge of 4 makes the base maximum
 * exactly 4, whatever it was before.
 */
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
        name = "Roll Value Set Sequence ";

        hpConfig = ((targetReference as IObjectReference).GetReference(this) as Character).HPConfig;
        charge = (chargeReference as IChargeReference).GetCharge(ChargeReferralMode.scope, this);

        // As in the raise effect, the refresh recomputes the effective maximum.
        hpConfig.baseMaxHP.Value = charge.GetValue();
        hpConfig.RefreshMaxHP();

        yield return null;
    }
}
