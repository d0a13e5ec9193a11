/*
 * Unplugs a referenced module: it removes all its wires, switches its ability off if that ability
 * has a toggle, and then waits and resolves queued subsequences. A missing reference is logged
 * when the sequence starts.
 */
using System.Collections;
using UnityEngine;

public class ActionElementSequenceModuleUnplug : ActionElementSequence
{
    public Basic moduleReference;

    public override void Start()
    {
        base.Start();
        name = "Unplug Sequence";

        if (moduleReference == false)
        {
            Debug.LogError("[ActionElementSequenceModuleUnplug] No Module reference set on ActionElement");
        }
    }

    protected override IEnumerator Content()
    {
        if (moduleReference == false)
        {
            yield break;
        }

        // An unset reference field ends the step without a further log. A reference that resolves
        // to nothing logs an error and ends the step.
        Basic reference = (moduleReference as IObjectReference).GetReference(this);
        if (reference == false)
        {
            Debug.LogError("[ActionElementSequenceModuleUnplug] No Module reference set on ActionElement");
            yield break;
        }

        // The resolved object must be a Module, because its wiring is used directly.
        Module module = reference as Module;

        module.ModuleWiring.RemoveAllWires(playSounds: true);
        ModuleAbilityWithToggle withToggle = module.ModuleAbility as ModuleAbilityWithToggle;
        if (withToggle != null)
        {
            withToggle.IsToggledOn = false;
        }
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
