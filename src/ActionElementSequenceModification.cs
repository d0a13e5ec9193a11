/*
 * Applies a module's total modification to a charge and logs the value before and after. The
 * modification config is flagged as modifying only while the optional delay runs. The flag is then
 * cleared and queued subsequences resolve. The charge field must be set before Content runs.
 */
using System.Collections;
using UnityEngine;

public class ActionElementSequenceModification : ActionElementSequence
{
    public ModuleModificationConfig ModificationConfig { get { return (ActionElement as ActionElementModification).modificationConfig; } }
    public Charge charge;
    private int TotalModification { get { return ModificationConfig.TotalModification; } }
    private Module Module { get { return ModificationConfig.Module; } }

    public override void Start()
    {
        base.Start();
        name = "Modification Sequence " + Module.Code;
    }

    protected override IEnumerator Content()
    {
        // Affect Charge
        LogLine(newLine: "Modify Charge from " + charge.GetValue().ToString() + " by " + TotalModification.ToString(), LogType.status);
        // Example: a charge of 5 with a total modification of -2 is set to 3.
        charge.SetValue(charge.GetValue() + TotalModification);
        LogLine(newLine: "to " + charge.GetValue().ToString(), LogType.status);
        ModificationConfig.IsModifying = true;
        if (Timing().beforeResolution > 0f)
        {
            yield return StartCoroutine(BasicManager<TimingManager>.instance.WaitForSeconds(Timing().beforeResolution));
        }
        ModificationConfig.IsModifying = false;

        if (subSequences.Count > 0)
        {
            yield return StartCoroutine(ResolveSubsequences());
        }
    }
}
