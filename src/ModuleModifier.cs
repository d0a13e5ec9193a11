/*
 * Module variant that declares nothing beyond the Module base.
 */
using UnityEngine;

public class ModuleModifier : Module
{
}
