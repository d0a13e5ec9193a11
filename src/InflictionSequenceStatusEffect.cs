/*
 * Applies or removes one status effect on the infliction's target as a sequence. Content stops
 * early when the target is missing or dead, focuses the combatant of a module target, fires the
 * before-infliction hook and waits out an open tutorial window. Subsequences resolve in three
 * rounds: before the change, after it, and after the after-infliction hook. Application
 * instantiates the effect, may take its duration from a charge source and replaces a non-stackable
 * copy, while removal sends the removal message before destroying the existing effect.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class InflictionSequenceStatusEffect : InflictionSequence
{
	public InflictionStatusEffect Infliction
	{
		get { return infliction as InflictionStatusEffect; }
	}

	public StatusEffect StatusEffectInstance
	{
		get { return Infliction.StatusEffectInstance; }
	}

	public Basic DurationSource;
	public bool SetIsAffected;

	public override void Start()
	{
		base.Start();
		name = "Infliction " + Infliction.StatusEffectConfig.name;
	}

	protected override IEnumerator Content()
	{
		if (Target() == null)
		{
			LogLine("InflictionSequence does not have target", LogType.unclean);
			yield break;
		}

		if (Target() is IHasHPConfig hpConfig && hpConfig.HPConfig.IsDead)
		{
			LogLine("Target is dead, does not apply status effect", LogType.unclean);
			yield break;
		}

		if (Target() is Module module)
		{
			ModularScreen.instance.focusConfig.Focus(module.Combatant);
		}

		name += Target().ToString();
		BasicManager<HookManager>.instance.beforeInfliction.Invoke(this);

		if (BasicManager<TutorialManager>.IsInstanceValid)
		{
			while (BasicManager<TutorialManager>.instance.IsTutorialWindowOpen())
			{
				yield return null;
			}
		}

		if (subSequences.Count > 0)
		{
			// OrderBy on a bool puts false first, so action sequences whose source is a status
			// effect run after all others; the sort is stable, so order within each group is kept.
			subSequences = subSequences.OrderBy<BasicSequence, bool>(x => (x is ActionSequence i && i.ActionSource != null && i.ActionSource is StatusEffect)).ToList();
			yield return StartCoroutine(ResolveSubsequences());
		}

		IInflictable target = Target();
		if (target is IHasStatusEffects statusEffectTarget)
		{
			if (Infliction.InflictionMode == StatusEffectInflictionMode.application)
			{
				ApplyStatusEffect(statusEffectTarget);
			}
			else
			{
				RemoveStatusEffect(statusEffectTarget);
			}

			if (Timing().beforeResolution > 0)
			{
				yield return StartCoroutine(BasicManager<TimingManager>.instance.WaitForSeconds(Timing().beforeResolution));
			}

			if (subSequences.Count > 0)
			{
				yield return StartCoroutine(ResolveSubsequences());
			}

			DeactivateAnimationCommands();
			// The buffed or debuffed marker set during application or removal is cleared once the
			// follow-up subsequences have run.
			statusEffectTarget.StatusEffectBucket.IsAffected = StatusAffection.none;
		}
		else
		{
			Debug.LogError("[InflictionSequenceStatusEffect] " + Target().Code + " does not implement IHasStatusEffects", this);
		}

		BasicManager<HookManager>.instance.afterInfliction.Invoke(this);
		if (subSequences.Count > 0)
		{
			yield return StartCoroutine(ResolveSubsequences());
		}
	}

	protected void ApplyStatusEffect(IHasStatusEffects target)
	{
		if (!BasicManager<StatusEffectsFactory>.IsInstanceValid)
		{
			// Without a factory nothing is applied, not even the affected marker.
			return;
		}

		Infliction.StatusEffectInstance = BasicManager<StatusEffectsFactory>.instance.InstantiateStatusEffect(Infliction.StatusEffectConfig);

		if (DurationSource)
		{
			// DurationSource must implement IChargeReference; its scope charge value becomes the
			// new effect's duration.
			int duration = ((DurationSource as IChargeReference).GetCharge(ChargeReferralMode.scope, this).GetValue());
			StatusEffectInstance.DurationConfig.Duration = duration;
		}

		if (SetIsAffected && Infliction && Infliction.StatusEffectConfig && Infliction.StatusEffectConfig.Type != null)
		{
			if (Infliction.StatusEffectConfig.Type.name == "statuseffecttype-buff")
			{
				target.StatusEffectBucket.IsAffected = StatusAffection.buffed;
			}
			else
			{
				target.StatusEffectBucket.IsAffected = StatusAffection.debuffed;
			}
		}

		// When a non-stackable config is already present, the old effect's object is destroyed
		// before the new one is inflicted.
		if (target != null && target.StatusEffectBucket.HasStatusEffect(Infliction.StatusEffectConfig, false) && !Infliction.StatusEffectConfig.CanBeStacked)
		{
			Destroy(target.StatusEffectBucket.GetStatusEffect(StatusEffectInstance.StatusEffectConfig).gameObject);
		}

		target.StatusEffectBucket.InflictWith(Infliction);
	}

	protected void RemoveStatusEffect(IHasStatusEffects target)
	{
		LogLine("Removing status effect " + Infliction.StatusEffectConfig.name, LogType.status);

		if (SetIsAffected && Infliction.StatusEffectConfig.Type != null)
		{
			if (Infliction.StatusEffectConfig.Type.name == "statuseffecttype-debuff")
			{
				target.StatusEffectBucket.IsAffected = StatusAffection.buffed;
			}
			else
			{
				target.StatusEffectBucket.IsAffected = StatusAffection.debuffed;
			}
		}

		// Only an effect matching the config is removed; a target without one is left unchanged
		// apart from the marker.
		if (target.StatusEffectBucket.HasStatusEffect(Infliction.StatusEffectConfig))
		{
			StatusEffect existentStatusEffect = target.StatusEffectBucket.GetStatusEffect(Infliction.StatusEffectConfig);
			existentStatusEffect.SendRemovalMessage();
			Destroy(existentStatusEffect.gameObject);
		}
	}
}
