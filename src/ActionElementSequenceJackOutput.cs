/*
 * Runs the output step of a module's jack: after an optional timing delay it resolves any queued
 * subsequences and does nothing else of its own. The jack and module are read through the action
 * element each time they are used.
 */
using System.Collections;
using UnityEngine;

public class ActionElementSequenceJackOutput : ActionElementSequence
{
    public ActionElementJackOutput ActionElementJackOutput { get { return ActionElement as ActionElementJackOutput; } }

    public Jack Jack { get { return ActionElementJackOutput.jack; } }

    public Module Module { get { return Jack.Module; } }
    public override void Start()
    {
        base.Start();
        name = Module.Configuration.name + " Output Sequence " + Jack.Code;
    }

    protected override IEnumerator Content()
    {
        if (Timing().beforeResolution > 0)
        {
            yield return StartCoroutine(BasicManager<TimingManager>.instance.WaitForSeconds(Timing().beforeResolution));
        }

        if (subSequences.Count > 0)
        {
            yield return StartCoroutine(ResolveSubsequences());
        }
    }
}
