/*
 * Base for module property specificities, exposing the represented object as a Module.
 */
using FMODUnity;
using UnityEngine;
using UnityEngine.Localization;
using UnityUtils;

public class TooltipSpecificityModuleProperty : TooltipSpecificity
{
	public Module Module => RepresentedObject as Module;
}
