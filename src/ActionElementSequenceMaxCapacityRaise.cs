/*
 * Raises the maximum charge of a referenced module by a configured value, then fires the
 * localization manager's language-changed event so its listeners run again after the change. The
 * target must resolve to a Module.
 */
using System.Collections;
using UnityEngine;

public class ActionElementSequenceMaxCapacityRaise : ActionElementSequence
{
    public Basic targetReference;
    [SerializeField] protected GravitonChargeConfig chargeConfig;
    [SerializeField] public ValueObject valueObject;
    protected override IEnumerator Content()
    {
        name = "Max Capacity Raise Sequence ";
        chargeConfig = ((targetReference as IObjectReference).GetReference(this) as Module).ChargeConfig;
        chargeConfig.maxCharge += valueObject.Value;

        BasicManager<LocalizationManager>.instance.LanguageChanged?.Invoke();

        yield return null;
    }
}
