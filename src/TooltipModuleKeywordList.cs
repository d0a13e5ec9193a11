/*
 * Gives keyword list UI access to the module of the linked module tooltip specificity.
 */
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Serialization;

public class TooltipModuleKeywordList : MonoBehaviour
{
	public TooltipSpecificityModule tooltipModule;
	public Module Module()
	{
		return tooltipModule.Module;
	}
}
