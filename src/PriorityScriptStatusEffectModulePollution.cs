/*
 * Holds back the module that carries this status effect until an unstarted shield source, or a
 * heal source at low HP, has acted. The Module property resolves the owner through the effect's
 * AttachedTo and logs a warning when that owner is not a module.
 */
using System.Linq;
using UnityEngine;

public class PriorityScriptStatusEffectModulePollution : PriorityScriptStatusEffect
{
	[SerializeField]
	private Purpose _purposeShieldPlayerCharacter;

	[SerializeField]
	private Purpose _purposeHealPlayerCharacter;

	public Module Module
	{
		get
		{
			if (_statusEffect.AttachedTo is Module result)
			{
				return result;
			}
			Debug.LogWarning($"[PriorityScriptStatusEffectModulePollution] Status effect {_statusEffect} is not attached to a module", this);
			return null;
		}
	}

	public override bool IsHeldBack(AbilitySequenceModularRackFire firingSequence)
	{
		return IsWaitingForSourcesOfShieldOrHealing(firingSequence);
	}

	private bool IsWaitingForSourcesOfShieldOrHealing(AbilitySequenceModularRackFire firingSequence)
	{
		// Operator precedence makes this shield OR (HP == 1 AND heal). A shield purpose always
		// counts, but a heal purpose counts only when the combatant is on exactly 1 HP. Modules
		// wired immediately after the owner are excluded.
		return firingSequence.modulesToFire.Select((ModuleFiringStruct x) => x.Module).Where((Module x) => !x.ModuleAbility.HasBegunActingThisTurn && !Module.ModuleWiring.ModulesWiredImmediatelyAfter().Contains(x)).Any((Module x) => x.HasPurpose(_purposeShieldPlayerCharacter) || (firingSequence.Combatant as IHasHPConfig).HPConfig.CurrentHP == 1 && x.HasPurpose(_purposeHealPlayerCharacter));
	}
}
