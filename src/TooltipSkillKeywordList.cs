/*
 * Gives keyword list UI the skill of the linked skill tooltip specificity.
 */
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Serialization;

public class TooltipSkillKeywordList : MonoBehaviour
{
	public TooltipSpecificitySkill tooltipSkill;
	public Skill Skill => tooltipSkill.Skill;
}
