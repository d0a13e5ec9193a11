/*
 * Compares a numeric value against valueToCompare using the chosen mode. The value comes from a
 * ValueObject, from an IValueReference evaluated in the sequence, or from a charge looked up in
 * scope mode. Unlike most conditions here, the configured valueReference takes priority over the
 * injected object.
 */
using FMODUnity;
using UnityEngine;

public class ConditionValue : Condition
{
  public Basic valueReference;
  public NumericCondition mode;
  public ValueObject valueToCompare;

  public override bool Met(BasicSequence sequence, Basic injectedObject = null)
  {
    Basic basic;
    if ((bool) (Object) this.valueReference)
      basic = this.valueReference;
    else if ((bool) (Object) injectedObject)
      basic = injectedObject;
    else
    {
      Debug.LogWarning((object) "[ConditionValue] No valueReference", (Object) this);
      return false;
    }
    ValueObject valueObject;
    switch (basic)
    {
      case ValueObject valueObject1:
        valueObject = valueObject1;
        break;
      case IValueReference valueReference:
        valueObject = valueReference.GetValue(sequence);
        break;
      case IChargeReference chargeReference:
        valueObject = chargeReference.GetCharge(ChargeReferralMode.scope, sequence).value;
        break;
      default:
        Debug.LogError((object) "[ConditionValue] Illegal Reference Type", (Object) this);
        return false;
    }
    // For example, a resolved value of 5 with valueToCompare 3 and biggerThan gives true. A mode
    // other than the four handled here gives false.
    if (this.mode == NumericCondition.isEqual)
      return valueObject.GetValue() == this.valueToCompare.GetValue();
    if (this.mode == NumericCondition.isNotEqual)
      return valueObject.GetValue() != this.valueToCompare.GetValue();
    if (this.mode == NumericCondition.biggerThan)
      return valueObject.GetValue() > this.valueToCompare.GetValue();
    return this.mode == NumericCondition.smallerThan && valueObject.GetValue() < this.valueToCompare.GetValue();
  }
}
