/*
 * Removes a given StatusEffect by sending its removal message and destroying its GameObject, then
 * waits and resolves subsequences. Without an instance it only logs a warning and skips both the
 * delay and the subsequences.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActionElementSequenceStatusEffectRemoval : ActionElementSequence
{
    public StatusEffect StatusEffectInstance;

    protected override IEnumerator Content()
    {
        if(StatusEffectInstance != null)
        {
            name = StatusEffectInstance.StatusEffectConfig.name + " Removal";

            // The removal message is sent before Destroy, while the effect is still intact.
            StatusEffectInstance.SendRemovalMessage();
            Destroy(StatusEffectInstance.gameObject);

            if (Timing().beforeResolution > 0)
            {
                yield return StartCoroutine(BasicManager<TimingManager>.instance.WaitForSeconds(Timing().beforeResolution));
            }

            if (subSequences.Count > 0)
            {
                yield return StartCoroutine(ResolveSubsequences());
            }
        }
        else
        {
            Debug.LogWarning("[ActionElementSequenceStatusEffectRemoval] " + name + " does not have a status effect", this);
        }
    }
}
