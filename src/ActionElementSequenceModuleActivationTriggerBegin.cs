/*
 * Announces the beginning of a module activation: it copies the element's trigger specifics and
 * passes them, with the parent action sequence, to the hook manager's begin event. It then waits
 * and resolves queued subsequences.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ActionElementSequenceModuleActivationTriggerBegin : ActionElementSequence
{
    [SerializeField] protected List<ModuleActivationTriggersBegin> specifics = new List<ModuleActivationTriggersBegin>();
    public Module module;

    public ActionElementModuleActivationTriggerBegin HookTrigger() { return ActionElement as ActionElementModuleActivationTriggerBegin; }

    protected override IEnumerator Content()
    {
        specifics = HookTrigger().specifics;

        BasicManager<HookManager>.instance.onModuleActivationBegin.Invoke((SequenceTree.ParentSequence() as ActionSequence), specifics);

        // Unlike most delays here, this wait also runs whenever subsequences exist, even when the
        // delay is zero.
        if (Timing().beforeResolution > 0 || subSequences.Any())
        {
            yield return StartCoroutine(BasicManager<TimingManager>.instance.WaitForSeconds(Timing().beforeResolution));
        }

        if (subSequences.Count > 0)
        {
            yield return StartCoroutine(ResolveSubsequences());
        }
    }
}
