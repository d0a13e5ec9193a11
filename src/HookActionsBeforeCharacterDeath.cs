using UnityEngine;

/// <summary>
/// Runs a HookMulti list on combatant death, limited to one combatant when a reference is set. It
/// subscribes to afterCombatantDeath in Start and unsubscribes on destroy.
/// </summary>
public class HookActionsBeforeCharacterDeath : HookMulti
{
	[SerializeField]
	private Basic _optionalSpecificCharacterReference;

	public override void Start()
	{
		base.Start();
		BasicManager<HookManager>.instance.afterCombatantDeath.AddListener(Trigger);
	}

	public void Trigger(ActionElementSequenceCharacterDeath deathSequence)
	{
		// Fires when the reference resolves to the dying combatant, or when no reference is set. A
		// set but non-matching reference returns without triggering.
		if (_optionalSpecificCharacterReference is IObjectReference optionalSpecificCharacterReference && optionalSpecificCharacterReference.GetReference(deathSequence) == deathSequence.IHasHPConfig as Basic)
		{
			base.Trigger(deathSequence);
		}
		else
		{
			if (!(_optionalSpecificCharacterReference == null))
			{
				return;
			}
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
