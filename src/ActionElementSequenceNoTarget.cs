/*
 * Shows a no-target error message over a referenced object, then waits and resolves queued
 * subsequences. The type is marked obsolete in favor of animation commands.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

[System.Obsolete("Use Animation Command instead")]
public class ActionElementSequenceNoTarget : ActionElementSequence
{
    public override void Start()
    {
        base.Start();
        name = "No Target Sequence";
    }

    protected override IEnumerator Content()
    {
        // The target must be representable. Its name fills the $NAME$ placeholder, built by
        // appending one pair to an empty dictionary and converting the result back into a
        // dictionary.
        Basic specificTarget = ((ActionElement as ActionElementNoTarget).targetReference as IObjectReference).GetReference(this);
        (specificTarget as IRepresentable).RepresentationConfig.
            CreateWorldMessage("message-notarget", MessageType.error,
                new System.Collections.Generic.Dictionary<string, string>()
                .Append(new System.Collections.Generic.KeyValuePair<string, string>("$NAME$", specificTarget.Name()))
                .ToDictionary(x => x.Key, x => x.Value));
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
