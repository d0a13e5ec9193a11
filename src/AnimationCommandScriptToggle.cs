/*
 * Enables or disables the component held in targetReference according to toggleValue, after the
 * condition check and delay.
 */
using System.Collections;
using UnityEngine;

public class AnimationCommandScriptToggle : AnimationCommand
{
    public bool toggleValue;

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

        // The reference is used as is, not resolved through the sequence. A missing one is logged
        // as an error and nothing is toggled.
        if (!targetReference)
        {
            Debug.LogError("[AnimationCommandScriptToggle] No target reference set", this);
        }
        else
        {
            targetReference.enabled = toggleValue;
        }
    }
}
