/*
 * Skill tooltip behavior that only renames the tooltip object after the skill's configuration,
 * when both the skill and its configuration exist.
 */
using FMODUnity;
using UnityEngine;
using UnityEngine.Localization;
using UnityUtils;

public class TooltipSpecificitySkill : TooltipSpecificity
{
	public Skill Skill => RepresentedObject as Skill;



	public override void Start()
	{
		base.Start();

		if ( Skill && Skill.SkillConfiguration )
			{
			name = $"Tooltip Skill {Skill.SkillConfiguration.name}";
		}
	}
}
