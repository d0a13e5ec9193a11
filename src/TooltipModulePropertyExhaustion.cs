/*
 * A module tooltip row whose visibility depends only on tutorial progress, rechecked whenever the
 * tutorial changes.
 */
using UnityEngine;

public class TooltipModulePropertyExhaustion : TooltipModuleProperty
{
	public override bool IsVisible()
	{
		// Always visible when no valid tutorial manager exists; base visibility is not consulted.
		return !BasicManager<TutorialManager>.IsInstanceValid || BasicManager<TutorialManager>.instance.hasOpenedWindowBossShroom;
	}



	public override void Start()
	{
		base.Start();

		if ( BasicManager<TutorialManager>.IsInstanceValid )
		{
			BasicManager<TutorialManager>.instance.tutorialChanged.AddListener(RefreshVisibility);
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		if ( BasicManager<TutorialManager>.IsInstanceValid )
		{
			BasicManager<TutorialManager>.instance.tutorialChanged.RemoveListener(RefreshVisibility);
		}
	}
}
