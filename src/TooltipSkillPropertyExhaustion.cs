/*
 * A skill tooltip row shown only for active skills whose ability has an exhaustion config, and
 * only once tutorial progress allows it.
 */
using UnityEngine;

public class TooltipSkillPropertyExhaustion : UIElement
{
	[SerializeField] protected TooltipSkillProperty _tooltipSkillProperty;
	private Skill Skill => _tooltipSkillProperty.Skill;

	public override bool IsVisible()
	{
		if ( !BasicManager<TutorialManager>.IsInstanceValid || BasicManager<TutorialManager>.instance.hasOpenedWindowBossShroom )
		{
			// A missing skill, a skill that is not active, or one without an ability all fall
			// through to false. Otherwise the config reference itself becomes the bool result.
			if ( Skill && Skill is SkillActive activeSkill && activeSkill.Ability )
			{
				return activeSkill.Ability.exhaustionConfig;
			}
		}
		return false;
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
