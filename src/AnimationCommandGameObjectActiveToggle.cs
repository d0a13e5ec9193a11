/*
 * Activates or deactivates an assigned GameObject according to toggleValue as a sequence step,
 * after the condition check and delay.
 */
using System.Collections;
using UnityEngine;

public class AnimationCommandGameObjectActiveToggle : AnimationCommand
{
    public GameObject gameObjectReference;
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

        // A missing reference is logged as an error and the step ends without changing anything.
        if (!gameObjectReference)
        {
            Debug.LogError("[AnimationCommandGameObjectActiveToggle] No game object reference", this);
        }
        else
        {
            gameObjectReference.SetActive(toggleValue);
        }
    }
}
