/*
 * Sets an integer parameter on an Animator as one step of a sequence, once the step's condition
 * holds and any positive delay has elapsed. The Animator is looked up from the resolved target in
 * a fixed order: first the target's physical representation if that exposes an Animator, then the
 * target itself, then an Animator component on the target's GameObject.
 */
using UnityEngine;
using System.Collections;

public class AnimationCommandAnimatorParameterInt : AnimationCommand
{
    public string parameterString;
    public int parameterValue;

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

        Animator animator = null;

        if (!target)
        {
            sequence.LogLine("[AnimationCommandAnimatorParameterInt] No target found for " + parameterString + " on " + sequence.name, LogType.status);
            yield break;
        }

        // The representation path wins even when the target also exposes an Animator itself. A
        // target with none of the three sources gets a warning and is skipped without setting
        // anything.
        if (target is IRepresentable representable && representable.RepresentationConfig.PhysicalRepresentation() is IHasAnimator hasAnimator)
        {
            animator = hasAnimator.Animator;
        }
        else if (target is IHasAnimator directHasAnimator)
        {
            animator = directHasAnimator.Animator;
        }
        else if (target.GetComponent<Animator>())
        {
            animator = target.GetComponent<Animator>();
        }
        else
        {
            Debug.LogWarning("[AnimationCommandAnimatorParameterInt] Target for " + parameterString + " of " + sequence.name + " is not an Entity or an Animator", this);
            yield break;
        }

        animator.SetInteger(parameterString, parameterValue);
    }
}
