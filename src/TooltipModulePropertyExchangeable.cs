/*
 * A module tooltip row that shows only while the tutorial allows it and the module lacks the lock
 * status effect. It refreshes on status and tutorial changes, and once at start.
 */
using UnityEngine;

public class TooltipModulePropertyExchangeable : TooltipModuleProperty
{
	[SerializeField] private StatusEffectConfig _statusEffectModuleLock;

	public override bool IsVisible()
	{
		// With no valid tutorial manager the tutorial condition passes, so only base visibility
		// and the lock status count.
		return base.IsVisible() && ( !BasicManager<TutorialManager>.IsInstanceValid || BasicManager<TutorialManager>.instance.hasSlopperJacksonJoined ) && !Module.StatusEffectBucket.HasStatusEffect(_statusEffectModuleLock);
	}



	public override void Start()
	{
		base.Start();
		Module.StatusEffectBucket.statusChanged.AddListener(RefreshVisibility);

		if ( BasicManager<TutorialManager>.IsInstanceValid )
		{
			BasicManager<TutorialManager>.instance.tutorialChanged.AddListener(RefreshVisibility);
		}
		RefreshVisibility();
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		Module.StatusEffectBucket.statusChanged.RemoveListener(RefreshVisibility);

		if ( BasicManager<TutorialManager>.IsInstanceValid )
		{
			BasicManager<TutorialManager>.instance.tutorialChanged.RemoveListener(RefreshVisibility);
		}
	}
}
