/*
 * Announces that a module activation was performed: it passes the element's trigger specifics and
 * the parent action sequence to the hook manager's performed event. It then applies the usual
 * delay and resolves queued subsequences.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActionElementSequenceModuleActivationTriggerPerformed : ActionElementSequence
{
    [SerializeField] protected List<ModuleActivationTriggersPerformed> specifics = new List<ModuleActivationTriggersPerformed>();
    public Module module;

    public ActionElementModuleActivationTriggerPerformed HookTrigger() { return ActionElement as ActionElementModuleActivationTriggerPerformed; }

    protected override IEnumerator Content()
    {
        // If the action element is missing or of another type, the step ends at once, without
        // firing the hook or resolving subsequences.
        if (HookTrigger() == null)
        {
            yield break;
        }
        specifics = HookTrigger().specifics;

        BasicManager<HookManager>.instance.onModuleActivationPerformed.Invoke((SequenceTree.ParentSequence() as ActionSequence), specifics);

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
