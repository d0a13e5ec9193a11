/*
 * Queues a step that moves an infliction to a new target. QueueSubSequence resolves both the
 * infliction sequence and the new target against the parent sequence and stores them on the step
 * the base class created. InstantiateSequence only builds the bare component.
 */
using UnityEngine;

public class ActionElementInflictionTargetChange : ActionElementQueuedSubsequence
{
    [SerializeField] private Basic _mandatoryNewTargetReference;
    [SerializeField] private Basic _optionalInflictionReference;

    private InflictionSequence GetInflictionSequence(BasicSequence sequence)
    {
        // If the optional reference is set and resolves to nothing that is an InflictionSequence,
        // the result is null. The fallback to the parent sequence applies only when the reference
        // is unset or is not an IObjectReference.
        if (_optionalInflictionReference != null)
        {
            if (_optionalInflictionReference is IObjectReference reference)
            {
                return reference.GetReference(sequence) as InflictionSequence;
            }
        }

        if (sequence is InflictionSequence s)
        {
            return s;
        }

        return null;
    }

    private IInflictable GetNewTarget(BasicSequence sequence)
    {
        // A target that is itself inflictable is used directly. Otherwise it is resolved once
        // through the reference, and anything else gives null.
        if (_mandatoryNewTargetReference is IInflictable inflictable)
        {
            return inflictable;
        }

        if (_mandatoryNewTargetReference is IObjectReference objectReference)
        {
            return objectReference.GetReference(sequence) as IInflictable;
        }

        return null;
    }

    public override BasicSequence QueueSubSequence(BasicSequence parentSequence, Basic injectedObject = null)
    {
        ActionElementSequenceInflictionTargetChange result = base.QueueSubSequence(parentSequence, injectedObject) as ActionElementSequenceInflictionTargetChange;

        result.InflictionSequenceToManipulate = GetInflictionSequence(parentSequence);
        result.NewTarget = GetNewTarget(parentSequence);

        return result;
    }

    public override BasicSequence InstantiateSequence()
    {
        GameObject gameObject = new GameObject();

        ActionElementSequenceInflictionTargetChange actionElement = gameObject.AddComponent<ActionElementSequenceInflictionTargetChange>();

        actionElement.Source = this;

        return actionElement;
    }
}
