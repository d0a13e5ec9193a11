/*
 * Sets one Animator bool parameter on a resolved target when its condition holds, after an
 * optional delay. Execute resolves the target through GetReference, then tries three routes in
 * order: the animator of the target's physical representation, the target itself as an
 * IHasAnimator, and last a plain Animator component.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class AnimationCommandAnimatorParameterBool : AnimationCommand {

    public string parameterString;
    public bool parameterValue;    

    public void OnValidate()
    {        
    }

    public override IEnumerator Execute(BasicSequence sequence) {
        if (!conditionConfig.Met(sequence)) {
            yield break;
        }

        // A zero or negative delay skips the wait entirely.
        if (delay > 0) {
            yield return BasicManager<TimingManager>.instance.WaitForSeconds(delay);
        }

        Behaviour reference = GetReference(sequence);

        if (reference == null) {
            sequence.LogLine("[AnimationCommandAnimatorParameterBool] No target found for " + parameterString + " on " + sequence.name, LogType.status);
            yield break;
        }

        // The representation route wins, so a target whose representation has an animator never
        // sets its own.
        if (reference as IRepresentable != null) {
            IHasAnimator physicalRepresentationIHasAnimator = (reference as IRepresentable).RepresentationConfig?.PhysicalRepresentation () as IHasAnimator;

            if (physicalRepresentationIHasAnimator != null) {
                SetBool (physicalRepresentationIHasAnimator);
                yield break;
            }
        }

        IHasAnimator iHasAnimator = reference as IHasAnimator;

        if (iHasAnimator != null) {
            SetBool (iHasAnimator);
        } else {
            if (reference.GetComponent<Animator>()) {
                reference.GetComponent<Animator>().SetBool (parameterString, parameterValue);
            } else {
                Debug.LogWarning("[AnimationCommandAnimatorParameterBool] Target for " + parameterString + " of " + sequence.name + " is not an Entity or an Animator", this);
            }
        }
    }

    /// <summary>
    /// Used by both interface routes, and it also calls ExchangeValuesWithAnimator; the raw
    /// Animator route skips that call.
    /// </summary>
    private void SetBool (IHasAnimator iHasAnimator) {
        iHasAnimator.Animator.SetBool (parameterString, parameterValue);
        iHasAnimator.ExchangeValuesWithAnimator ();
    }
}
