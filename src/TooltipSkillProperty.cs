/*
 * Base for skill tooltip rows. Skill is null when the represented object is not a Skill.
 */
using UnityEngine;
using UnityEngine.Localization;

public class TooltipSkillProperty : UIElement
{
	[SerializeField] protected TooltipEntity _tooltipSkill;
	public Skill Skill => _tooltipSkill.RepresentedObject as Skill;
	public int OrderInModuleTooltip;
}
