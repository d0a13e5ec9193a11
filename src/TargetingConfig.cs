/*
 * Holds the targeting conditions that PossibleTargets applies and the AI preference sets that
 * evaluate targets.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TargetingConfig : MonoBehaviour {
	[SerializeField]
	public List<Condition> TargetingConditions = new List<Condition> ();

	[SerializeField]
	public List<AITargetingPreferenceSet> TargetingPreferences = new List<AITargetingPreferenceSet>();

	public void EvaluateTargetDesirability (BasicSequence sequence, AbilityInstruction abilityInstruction, TargetQueryInstruction targetQueryInstruction, ITargetable target) {
		// Each non-null preference set evaluates the target in list order; null entries are
		// skipped.
		foreach (AITargetingPreferenceSet preferenceSet in TargetingPreferences.Where (x => x != null)) {
			preferenceSet.EvaluateTargetDesirability (sequence, abilityInstruction, targetQueryInstruction, target);
		}
	}


}
