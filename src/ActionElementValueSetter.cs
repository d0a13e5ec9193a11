/*
 * Builds a value-setting sequence and copies onto it, when it is created, the value object to
 * change and the charge reference to change it by. Reassigning these fields later therefore does
 * not reach sequences that were already built.
 */
using UnityEngine;

public class ActionElementValueSetter : ActionElementQueuedSubsequence {

    public ValueObject valueToManipulate;
    public Basic chargeReferenceToManipulateBy;

    public override BasicSequence InstantiateSequence() {
        var gameObject = new GameObject();
        var actionElementSequenceValueSetting =  gameObject.AddComponent<ActionElementSequenceValueSetting>();
        actionElementSequenceValueSetting.Source = this;
        actionElementSequenceValueSetting.value = valueToManipulate;
        actionElementSequenceValueSetting.chargeReferenceToManipulateBy = chargeReferenceToManipulateBy;
        return actionElementSequenceValueSetting;
    }
}
