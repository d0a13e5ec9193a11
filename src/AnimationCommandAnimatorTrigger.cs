/*
 * Fires an Animator trigger as a sequence step after the condition check and delay, resolving the
 * Animator from the target in the same order as the integer-parameter command. GetAnimator returns
 * null both for a missing target and for a target with no Animator source, so Execute reports both
 * cases with one warning. The trigger is only set when the Animator declares a parameter with that
 * exact name; otherwise an error is logged.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class AnimationCommandAnimatorTrigger : AnimationCommand
{
    public string triggerString;
    [SerializeField] private Animator _lastTargetAnimator;

    /// <summary>
    /// Editor validation that warns when the trigger name, compared case-insensitively, matches
    /// either of two names flagged as obsolete.
    /// </summary>
    private void OnValidate()
    {
        if (triggerString.ToLower() == ("smoke"))
        {
            Debug.LogWarning("obsolete animation command 'smoke'", this);
        }
        else if (triggerString.ToLower() == ("flash2"))
        {
           Debug.LogWarning("obsolete animation command 'flash2'", this);
        }
    }

    private Animator GetAnimator(Behaviour target)
    {
        if (!target)
        {
            Debug.Log("[AnimationCommandAnimatorTrigger] No target found for " + triggerString, this);
            return null;
        }

        // A representable target whose representation has no Animator does not return here; it
        // falls through to the direct and component checks below.
        if (target is IRepresentable representable)
        {
            if (representable.RepresentationConfig.PhysicalRepresentation() is IHasAnimator hasAnimator)
            {
                return hasAnimator.Animator;
            }
        }

        if (target is IHasAnimator directHasAnimator)
        {
            return directHasAnimator.Animator;

        }

        if (target.GetComponent<Animator>())
        {
            return target.GetComponent<Animator>();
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

        Behaviour target = GetReference(sequence);

        Animator animator = GetAnimator(target);

        if (!animator)
        {
            Debug.LogWarning("[AnimationCommandAnimatorTrigger] Illegal target type", this);
            yield break;
        }

        // The match is exact and case-sensitive, so "Hit" and "hit" count as different parameters.
        if(animator.parameters.Any(x => x.name == triggerString))
        {
            animator.SetTrigger(triggerString);
        }
        else
        {
            Debug.LogError("[AnimationCommandAnimatorTrigger] Animator has no parameter " + triggerString, this);
        }
    }
}
