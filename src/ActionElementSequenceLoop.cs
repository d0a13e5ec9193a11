/*
 * Repeats a loop element's contents: each pass queues every child action element as a subsequence
 * of this sequence, waits the configured delay, then resolves those subsequences before the next
 * pass starts.
 */
using System.Collections;
using UnityEngine;

public class ActionElementSequenceLoop : ActionElementSequence
{
    public int Repetitions;
    public ActionElementLoop Loop() { return Source as ActionElementLoop; }

    protected override IEnumerator Content()
    {
        name = "Loop Sequence";
        // When Repetitions is zero or negative, the body never runs.
        for (int i = 0; i < Repetitions; i++)
        {
            foreach (var actionElement in Loop().ActionElements)
            {
                actionElement.QueueSubSequence(this);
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
}
