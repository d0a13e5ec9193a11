using System;
using UnityEngine;

/// <summary>
/// Holds a serialized durability reference and adds no subscriptions of its own.
/// </summary>
[Obsolete]
public class HookActionOnModuleDurabilityChanged : Hook
{
	public ModuleDurability durabilityConfig;
}
