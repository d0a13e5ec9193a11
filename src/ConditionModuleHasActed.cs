/*
 * Passes when the referenced module ability has begun acting this turn. The sequence and the
 * injected object play no part.
 */
using FMODUnity;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;

public class ConditionModuleHasActed : Condition
{

	[FormerlySerializedAs("abilityConfig")]
	public ModuleAbility moduleAbility;

	public override bool Met(BasicSequence sequence, Basic injectedObject = null)
	{
		return moduleAbility.HasBegunActingThisTurn;
	}
}
