/*
 * Overwrites a target module's modification value with the value of a charge fetched in the
 * element's own referral mode, then raises ModificationChanged so listeners react. The target must
 * resolve to a Module.
 */
using System.Collections;

public class ActionElementSequenceModificationSet : ActionElementSequence
{
    public Module targetModule;

    public ActionElementModificationSetter ModificationSet() { return ActionElement as ActionElementModificationSetter; }

    protected override IEnumerator Content()
    {
        name = "Modification Set Sequence";

        targetModule = (ModificationSet().targetSource as IObjectReference).GetReference(this) as Module;
        targetModule.modificationConfig.modificationValue.Value = (ModificationSet().chargeSource as IChargeReference).GetCharge(ModificationSet().mode, this).GetValue();

        targetModule.modificationConfig.ModificationChanged.Invoke();
        yield return null;
    }
}
