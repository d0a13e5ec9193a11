/*
 * Passes for an injected Module whose settings do not forbid sacrificing it. Any other object
 * fails.
 */
using FMODUnity;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;

public class ConditionModuleCanBeSacrificed : Condition
{

	public override bool Met(BasicSequence sequence, Basic injectedObject = null)
	{
		return injectedObject is Module module && !module.ModuleSettings.CannotBeSacrificed;
	}
}
