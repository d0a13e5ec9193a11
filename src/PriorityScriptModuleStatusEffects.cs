/*
 * Decides whether this module must hold off firing in a rack-fire sequence. The decision depends
 * on other modules in the same sequence that have not yet begun acting this turn. IsHeldBack ORs
 * eleven checks. Each check first tests this module's own status effects, configuration name or
 * wiring as a gate, then scans firingSequence.modulesToFire for a matching module that has not
 * started yet. The priority scripts of the status effects attached to this module also get a say.
 * Because the checks short-circuit, evaluation stops at the first one that returns true.
 */
using System.Linq;

public class PriorityScriptModuleStatusEffects : PriorityScriptModule
{
	public override bool IsHeldBack(AbilitySequenceModularRackFire firingSequence)
	{
		// The result is true if any single reason applies. The order only affects which checks
		// actually run, since later checks are skipped once an earlier one returns true.
		return IsWaitingBecauseOfStatusEffect(firingSequence) || IsWaitingBecauseOfGravRecoil(firingSequence) || IsWaitingBecauseOfPlasmaCombustion(firingSequence) || IsWaitingForDuplicator(firingSequence) || IsWaitingForEchoChamber(firingSequence) || IsWaitingForDurabilityEnhancer(firingSequence) || IsWaitingForRepairKit(firingSequence) || IsWaitingForCrustRemover(firingSequence) || IsWaitingForPyroGenerator(firingSequence) || IsWaitingForBoosterGrenade(firingSequence) || IsWaitingForUpgrader(firingSequence);
	}

	private bool IsWaitingBecauseOfStatusEffect(AbilitySequenceModularRackFire firingSequence)
	{
		// Flattens the priority scripts of every status effect on this module and skips null
		// entries. The result is true if any of them holds the sequence back, and false when the
		// module has no status effects or scripts.
		return (from x in _module.StatusEffectBucket.StatusEffects.SelectMany((StatusEffect x) => x.PriorityScripts)
			where x != null
			select x).Any((PriorityScriptStatusEffect x) => x.IsHeldBack(firingSequence));
	}

	protected bool IsWaitingForBoosterGrenade(AbilitySequenceModularRackFire firingSequence)
	{
		// The gate is a passthrough-typed module anywhere downstream in the wiring. Only then does
		// this module wait for an unstarted booster or turbo. That match is a substring test on
		// Code, not on the configuration name.
		if (_module.ModuleWiring.ModulesWiredAfter().Any((Module x) => x.Configuration.PrimaryType.name == "module-type-passthrough"))
		{
			return firingSequence.modulesToFire.Select((ModuleFiringStruct x) => x.Module).Where((Module x) => !x.ModuleAbility.HasBegunActingThisTurn).Any((Module x) => x.Code.Contains("module-toggledbooster") || x.Code.Contains("module-toggledturbo"));
		}
		return false;
	}

	protected bool IsWaitingForUpgrader(AbilitySequenceModularRackFire firingSequence)
	{
		// A downstream passthrough counts only if it does not already carry status-moduleupgrade.
		// Once every downstream passthrough has that effect, the wait is skipped.
		if (_module.ModuleWiring.ModulesWiredAfter().Any((Module x) => x.Configuration.PrimaryType.name == "module-type-passthrough" && !x.StatusEffectBucket.HasStatusEffect("status-moduleupgrade")))
		{
			return firingSequence.modulesToFire.Select((ModuleFiringStruct x) => x.Module).Where((Module x) => !x.ModuleAbility.HasBegunActingThisTurn).Any((Module x) => x.Configuration.name.Contains("module-toggledupgrader"));
		}
		return false;
	}

	protected bool IsWaitingForPyroGenerator(AbilitySequenceModularRackFire firingSequence)
	{
		// A fire generator never waits here, so two generators cannot hold each other back. Every
		// other module waits while any fire generator is still unstarted.
		if (_module.Configuration.name != "module-generatorfire")
		{
			return firingSequence.modulesToFire.Select((ModuleFiringStruct x) => x.Module).Where((Module x) => !x.ModuleAbility.HasBegunActingThisTurn).Any((Module x) => x.Configuration.name == "module-generatorfire");
		}
		return false;
	}

	protected bool IsWaitingForDuplicator(AbilitySequenceModularRackFire firingSequence)
	{
		// Uses a substring match, so any configuration whose name contains the duplicator name is
		// treated as a duplicator, both for this module and for the candidates.
		if (!_module.Configuration.name.Contains("module-toggledduplicator"))
		{
			return firingSequence.modulesToFire.Select((ModuleFiringStruct x) => x.Module).Where((Module x) => !x.ModuleAbility.HasBegunActingThisTurn).Any((Module x) => x.Configuration.name.Contains("module-toggledduplicator"));
		}
		return false;
	}

	protected bool IsWaitingForEchoChamber(AbilitySequenceModularRackFire firingSequence)
	{
		// Only a cracked module that is not itself an echo chamber waits for an unstarted echo
		// chamber.
		if (!_module.Configuration.name.Contains("module-toggledechochamber") && _module.StatusEffectBucket.HasStatusEffect("status-modulecracked"))
		{
			return firingSequence.modulesToFire.Select((ModuleFiringStruct x) => x.Module).Where((Module x) => !x.ModuleAbility.HasBegunActingThisTurn).Any((Module x) => x.Configuration.name.Contains("module-toggledechochamber"));
		}
		return false;
	}

	protected bool IsWaitingForRepairKit(AbilitySequenceModularRackFire firingSequence)
	{
		// The three trouble effects are alternatives: any one of them is enough to wait for the
		// repair kit. The kit itself is matched by exact name and never waits for another kit.
		if (_module.StatusEffectBucket.HasStatusEffect("status-modulemalfunctioning") || _module.StatusEffectBucket.HasStatusEffect("status-modulecooldown") || _module.StatusEffectBucket.HasStatusEffect("status-moduleoutoforder"))
		{
			if (_module.Configuration.name != "module-toggledrepairkit")
			{
				return firingSequence.modulesToFire.Select((ModuleFiringStruct x) => x.Module).Where((Module x) => !x.ModuleAbility.HasBegunActingThisTurn).Any((Module x) => x.Configuration.name == "module-toggledrepairkit");
			}
			return false;
		}
		return false;
	}

	protected bool IsWaitingForDurabilityEnhancer(AbilitySequenceModularRackFire firingSequence)
	{
		// Malfunctioning or overload, but not cooldown or out-of-order, makes the module wait for
		// an unstarted durability enhancer.
		if (_module.StatusEffectBucket.HasStatusEffect("status-modulemalfunctioning") || _module.StatusEffectBucket.HasStatusEffect("status-moduleoverload"))
		{
			if (_module.Configuration.name != "module-toggleddurabilityenhancer")
			{
				return firingSequence.modulesToFire.Select((ModuleFiringStruct x) => x.Module).Where((Module x) => !x.ModuleAbility.HasBegunActingThisTurn).Any((Module x) => x.Configuration.name == "module-toggleddurabilityenhancer");
			}
			return false;
		}
		return false;
	}

	protected bool IsWaitingForCrustRemover(AbilitySequenceModularRackFire firingSequence)
	{
		// Crust on this module, or on any module wired immediately after it, makes it wait for the
		// crust remover.
		if (_module.StatusEffectBucket.HasStatusEffect("status-modulecrust") || _module.ModuleWiring.ModulesWiredImmediatelyAfter().Any((Module x) => x.StatusEffectBucket.HasStatusEffect("status-modulecrust")))
		{
			if (_module.Configuration.name != "module-toggledcrustremover")
			{
				return firingSequence.modulesToFire.Select((ModuleFiringStruct x) => x.Module).Where((Module x) => !x.ModuleAbility.HasBegunActingThisTurn).Any((Module x) => x.Configuration.name == "module-toggledcrustremover");
			}
			return false;
		}
		return false;
	}

	protected bool IsWaitingBecauseOfGravRecoil(AbilitySequenceModularRackFire firingSequence)
	{
		if (_module.StatusEffectBucket.HasStatusEffect("status-modulegravrecoil"))
		{
			// Modules wired immediately after this one are excluded from the candidates. So a grav
			// nullifier or immunity source sitting right after it does not hold it back.
			return firingSequence.modulesToFire.Select((ModuleFiringStruct x) => x.Module).Where((Module x) => !x.ModuleAbility.HasBegunActingThisTurn && !_module.ModuleWiring.ModulesWiredImmediatelyAfter().Contains(x)).Any((Module x) => x.Configuration.name == "module-toggledgrenadegravnullifier" || x.Configuration.name == "module-toggledgrenadegravimmunity" || x.Configuration.name == "module-effectorgravimmunity");
		}
		return false;
	}

	protected bool IsWaitingBecauseOfPlasmaCombustion(AbilitySequenceModularRackFire firingSequence)
	{
		// Plasma must be exactly zero, so for example 1 plasma skips the wait. As with grav
		// recoil, modules wired immediately after this one are not waited for.
		if (_module.StatusEffectBucket.HasStatusEffect("status-moduleplasmacombustion") && BasicManager<RunManager>.instance.currentRun.economy.Plasma == 0)
		{
			return firingSequence.modulesToFire.Select((ModuleFiringStruct x) => x.Module).Where((Module x) => !x.ModuleAbility.HasBegunActingThisTurn && !_module.ModuleWiring.ModulesWiredImmediatelyAfter().Contains(x)).Any((Module x) => x.Configuration.name == "module-effectorplasmaconverter" || x.Configuration.name == "module-toggleddisassembler" || x.Configuration.name == "module-plasmadischarger" || x.Configuration.name == "module-splasmaconverter");
		}
		return false;
	}
}
