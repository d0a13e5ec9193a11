/*
 * Holds the status effects attached to an entity. It raises statusChanged when an effect is
 * attached or removed, or when the affection state changes. InflictWith validates an infliction,
 * optionally posts a localized world message, attaches the instance and then calls OnGeneration.
 * Attaching reparents the effect under this object, points it at the entity and can start its
 * attachment animations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

public class StatusEffectBucket : BasicConfig
{
	[FormerlySerializedAs("statusEffects")]
	public List<StatusEffect> StatusEffects = new List<StatusEffect>();

	public UnityEvent statusChanged = new UnityEvent();

	[SerializeField]
	protected StatusAffection _isAffected;

	public IHasStatusEffects IHasStatusEffects => Entity as IHasStatusEffects;

	public StatusAffection IsAffected
	{
		get
		{
			return _isAffected;
		}
		set
		{
			_isAffected = value;
			statusChanged.Invoke();
		}
	}

	public bool HasStatusEffect(StatusEffectConfig statusEffect, bool checkForStatusEffectBase = false)
	{
		if (!(statusEffect != null))
		{
			UnityEngine.Debug.LogError("[StatusEffectBucket] Incoming status effect is missing status instance", this);
			return false;
		}
		// Matches by the config's asset name; checkForStatusEffectBase is not used here.
		return HasStatusEffect(statusEffect.name);
	}

	public bool HasStatusEffect(string code)
	{
		// Matches when an effect code contains the given text, so part of a longer code also
		// matches. GetStatusEffect instead needs an exact code.
		return StatusEffects.Any((StatusEffect x) => x.Code.Contains(code));
	}

	public StatusEffect GetStatusEffect(StatusEffectConfig statusEffect)
	{
		return GetStatusEffect(statusEffect.name);
	}

	public StatusEffect GetStatusEffect(string code)
	{
		return StatusEffects.Find((StatusEffect x) => x.Code == code);
	}

	public void InflictWith(InflictionStatusEffect inflictionStatusEffect)
	{
		if (!(bool)inflictionStatusEffect)
		{
			UnityEngine.Debug.LogError("[StatusEffectBucket] Missing incoming status infliction", this);
		}
		else if (!inflictionStatusEffect.StatusEffectInstance)
		{
			UnityEngine.Debug.LogError("[StatusEffectBucket] Incoming status infliction is missing status instance", this);
		}
		else
		{
			// The message puts the localized status name in place of $STATUS$.
			if (!inflictionStatusEffect.StatusEffectConfig.DoNotSendMessageOnAttachment)
			{
				(IHasStatusEffects as IRepresentable).RepresentationConfig.CreateWorldMessage("worldmessage-addedstatuseffect", MessageType.action, new Dictionary<string, string>().Append(new KeyValuePair<string, string>("$STATUS$", inflictionStatusEffect.StatusEffectConfig.LocalizationStringName.Localize())).ToDictionary((KeyValuePair<string, string> x) => x.Key, (KeyValuePair<string, string> x) => x.Value));
			}
			AttachStatusEffect(inflictionStatusEffect.StatusEffectInstance, playAnimationCommands: true);
			inflictionStatusEffect.StatusEffectInstance.OnGeneration();
		}
	}

	public void AttachStatusEffect(StatusEffect statusEffectInstance, bool playAnimationCommands)
	{
		if (!statusEffectInstance)
		{
			UnityEngine.Debug.LogError("[StatusEffectBucket] Incoming status effect is missing status instance", this);
			return;
		}
		// Attaching an instance already in the list does not add it twice, but it still reparents
		// it and raises statusChanged.
		if (!StatusEffects.Contains(statusEffectInstance))
		{
			StatusEffects.Add(statusEffectInstance);
		}
		statusEffectInstance.transform.SetParent(base.transform);
		statusEffectInstance.AttachedTo = Entity as IHasStatusEffects;
		statusChanged.Invoke();
		if (!playAnimationCommands)
		{
			return;
		}
		// Each non-null command runs as a coroutine on this component against SequenceQueue's
		// current sequence.
		foreach (AnimationCommand item in statusEffectInstance.AnimationCommandsOnAttachment.Where((AnimationCommand x) => x != null))
		{
			StartCoroutine(item.Execute(BasicManager<SequenceQueue>.instance.CurrentSequence));
		}
	}

	public void RemoveTemporaryStatusEffects()
	{
		// The selection is copied with ToList before the loop, so changes to StatusEffects during
		// removal cannot break the enumeration.
		foreach (StatusEffect temporaryStatusEffect in StatusEffects.Where((StatusEffect x) => !x.DurationConfig.forever).ToList())
		{
			temporaryStatusEffect.SendRemovalMessage();
			UnityEngine.Object.Destroy(temporaryStatusEffect);
		}
	}

	public void RemoveStatusEffectInstance(StatusEffect statusEffect, bool playSound = true)
	{
		// Instances not in the list are ignored and raise no event.
		if (StatusEffects.Contains(statusEffect))
		{
			StatusEffects.Remove(statusEffect);
			statusEffect.AttachedTo = null;
			statusChanged.Invoke();
		}
	}
}
