using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Fires the base hook after any combatant death that passes the inherited trigger condition,
/// listening from Start until destroy.
/// </summary>
[Obsolete("Use HookActionsBefore / AfterDeath instead")]
public class HookActionOnDeath : Hook
{
	public override void Start()
	{
		base.Start();
		BasicManager<HookManager>.instance.afterCombatantDeath.AddListener(Trigger);
	}

	/// <summary>
	/// Virtual so subclasses can filter by combatant; the inherited ShouldTrigger check runs before
	/// the base Trigger.
	/// </summary>
	public virtual void Trigger(ActionElementSequenceCharacterDeath deathSequence)
	{
		if (ShouldTrigger(deathSequence))
		{
			base.Trigger(deathSequence);
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		if (BasicManager<HookManager>.IsInstanceValid)
		{
			BasicManager<HookManager>.instance.afterCombatantDeath.RemoveListener(Trigger);
		}
	}
}
