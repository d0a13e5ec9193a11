/*
 * Spreads a group of inflictions over every target returned by the element's target reference. For
 * each target and each non-null infliction source, queueable sources add a subsequence to this
 * sequence, and all others execute immediately. The queued subsequences are resolved after the
 * delay.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class InflictionGroupSequence : ActionElementSequence
{
    InflictionGroupSource InflictionGroupSource
    {
        get { return ActionElement as InflictionGroupSource; }
    }
    /// <summary>
    /// Unity does not serialize interface-typed lists, so entries are kept as Basic. Targets casts
    /// each entry to IInflictable and throws if any entry does not implement it.
    /// </summary>
    [SerializeField] private List<Basic> _targets = new();
    public List<IInflictable> Targets
    {
        get { return _targets.Cast<IInflictable>().ToList(); }
    }
    public override void Start()
    {
        base.Start();
        name = "Infliction Group Sequence";
    }

    protected override IEnumerator Content()
    {
        // The null-conditional together with Unity's bool conversion treats a missing element and
        // a missing targetSource the same way.
        if (!InflictionGroupSource?.targetSource)
        {
            Debug.LogError("[InflictionGroupSequence] No Target Source", this);
            yield break;
        }
        if (!(InflictionGroupSource.targetSource is IObjectReference reference))
        {
            Debug.LogError("[InflictionGroupSequence] TargetSource does not implement IObjectReference");
            yield break;
        }

        // The list fetched here replaces any earlier target list.
        _targets = reference.GetTargets(this);

        foreach (Basic target in _targets)
        {
            // Inflictions are applied target by target: all of them for the first target, then all
            // for the next.
            foreach (ActionElement infliction in InflictionGroupSource.inflictionSources.Where(x => x != null))
            {
                if (infliction is ActionElementQueuedSubsequence queueable)
                {
                    queueable.QueueSubSequence(this, target);
                }
                else
                {
                    infliction.Execute(this, target);
                }
            }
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
