/*
 * Base for animation steps run as coroutines on a sequence; subclasses use its target, condition
 * and delay fields.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class AnimationCommand : MonoBehaviour {
	public Behaviour targetReference;
	public ConditionConfig conditionConfig;
	public float delay;

	public virtual void Start () {
		
	}

	public virtual IEnumerator Execute (BasicSequence sequence) {
		yield return null;
	}

	public Behaviour GetReference (BasicSequence sequence) {
		if (!targetReference) {
			return null;
		}

		// A reference component resolves per sequence, and a result that is not a Behaviour
		// becomes null.
		IObjectReference objectReference = targetReference as IObjectReference;

		if (objectReference != null) {
			return objectReference.GetReference(sequence) as Behaviour;
		}
			
		return targetReference;
	}
}
