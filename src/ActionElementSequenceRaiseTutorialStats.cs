/*
 * Adds one to an int property of the TutorialManager, picked by reflection, and then resolves
 * subsequences. Without a valid TutorialManager it only logs and still resolves subsequences,
 * while a null property ends the sequence early.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class ActionElementSequenceRaiseTutorialStats : ActionElementSequence
{
    public PropertyInfo property;

    protected override IEnumerator Content()
    {
        if (!BasicManager<TutorialManager>.IsInstanceValid)
        {
            LogLine("TutorialManager.instance is null", LogType.status);
        }
        else
        {
            if (property == null)
            {
                Debug.LogError("Field is null");
                yield break;
            }

            // The property must hold an int, because its current value is cast to int before one
            // is added.
            property.SetValue(BasicManager<TutorialManager>.instance, (int)property.GetValue(BasicManager<TutorialManager>.instance) + 1);
        }

        if (subSequences.Count > 0)
        {
            yield return StartCoroutine(ResolveSubsequences());
        }
    }
}
