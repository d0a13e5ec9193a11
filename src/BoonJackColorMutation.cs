/*
 * Gives the jack color boon a random color when it is generated.
 */
using UnityEngine;

public class BoonJackColorMutation : BoonJackColor
{

    public override void OnGeneration()
    {
        base.OnGeneration();
		
        RandomizeJackColor();
    }

    public void RandomizeJackColor()
    {
        // The carrier must be a StatusEffectBoon attached to a Jack, whose color listeners are
        // then notified.
        color = ExtensionMethods.RandomJackColor();
        ((Carrier() as StatusEffectBoon).AttachedTo as Jack).colorConfig.colorChanged.Invoke();
    }
}
