/*
 * Starts a jitter effect, described by the serialized jitter config, on a module's
 * physical-representation animator after the condition check and delay.
 */
using UnityEngine;
using System.Collections;

public class AnimationCommandModuleJitter : AnimationCommand
{
    [SerializeField] private ModuleJitterConfig _jitterConfig;

    /// <summary>
    /// Resolves targetReference directly, without the running sequence. Returns null when the
    /// referenced object is not a Module.
    /// </summary>
    public ModulePhysicalRepresentationAnimator GetModulePhysicalRepresentationAnimations()
    {
        IObjectReference targetReferenceAsRef = targetReference as IObjectReference;
        if (targetReferenceAsRef.GetReference() is Module module)
        {
            return module.ModulePhysicalRepresentation.Animations;
        }

        return null;
    }

    public override IEnumerator Execute(BasicSequence sequence)
    {
        if (!conditionConfig.Met(sequence))
        {
            yield break;
        }

        if (delay > 0)
        {
            yield return BasicManager<TimingManager>.instance.WaitForSeconds(delay);
        }

        // The lookup is evaluated once for the null check and again for the call; a non-module
        // target makes the step do nothing.
        if (GetModulePhysicalRepresentationAnimations() != null)
        {
            GetModulePhysicalRepresentationAnimations().SetJittering(_jitterConfig);
        }

    }
}
