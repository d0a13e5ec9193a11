/*
 * Writes into the value field a number read from chargeReferenceToManipulateBy. That source can be
 * a charge reference, a Charge or a ValueObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActionElementSequenceValueSetting : ActionElementSequence
{
    public ValueObject value;
    public Basic chargeReferenceToManipulateBy;

    public override void Start()
    {
        base.Start();
        name = "Value Setting Sequence";
    }

    protected override IEnumerator Content()
    {
        int valueToSet = 0;

        //If the deciding object is charge-referenced, we obtain the current charge
        if (chargeReferenceToManipulateBy is IChargeReference chargedObject)
        {
            // This branch is tested first, so an object that is both an IChargeReference and a
            // Charge or ValueObject is read through GetCharge in scope mode.
            valueToSet = chargedObject.GetCharge(ChargeReferralMode.scope, this).GetValue();
        }
        else if (chargeReferenceToManipulateBy is Charge charge)
        {
            valueToSet = charge.GetValue();
        }
        else if (chargeReferenceToManipulateBy is ValueObject integer) 
        {
            valueToSet = integer.Value;
        }
        else
        {
            // An unrecognized type still falls through to the assignment below, so value is set to
            // 0.
            Debug.Log("Unknown value reference type");
        }

        //We set the value of the value object
        value.Value = valueToSet;
        yield return null;
    }
}
