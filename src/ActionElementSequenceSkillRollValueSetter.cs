/*
 * Finds a named Roll inside a named active skill of a target combatant and sets that roll's die
 * and modifier values from a charge. The target, charge, skill code and roll code all come from
 * the ActionElementSkillRollValueSetter element. The skill is then told that its dynamic
 * properties changed.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ActionElementSequenceSkillRollValueSetter : ActionElementSequence
{
    [SerializeField]
    protected Basic target;
    [SerializeField]
    protected Charge charge;

    public ActionElementSkillRollValueSetter RollValueSetter()
    {
        return ActionElement as ActionElementSkillRollValueSetter;
    }

    protected override IEnumerator Content()
    {
        name = "Roll Value Set Sequence ";

        target = (RollValueSetter().targetReference as IObjectReference).GetReference(this);
        ICombatant combatant = target as ICombatant;
        charge = (RollValueSetter().chargeReference as IChargeReference).GetCharge(RollValueSetter().referralMode, this);

        // Only SkillActive skills are searched, and the first one whose Code equals skillCode is
        // used.
        SkillActive skill = combatant.AbilityBucket().skills
            .Where(x => x is SkillActive)
            .Cast<SkillActive>()
            .FirstOrDefault(x => x.Code == RollValueSetter().skillCode);

        // This searches every action element of every action in the skill's ability and takes the
        // first Roll with a matching code.
        Roll roll = skill.Ability.ActionBucket.actions
            .SelectMany(x => x.ActionElements)
            .Where(x => x is Roll)
            .Cast<Roll>()
            .FirstOrDefault(x => x.Code == RollValueSetter().rollCode);

        roll.die.Value = 1;
        // The modifier is floored at 0. A charge of 5 gives a modifier of 4, while a charge of 1
        // or less gives 0.
        roll.modifier.Value = Mathf.Max(0, charge.GetValue() - 1);

        IHasDynamicStrings dynamicStrings = skill;
        if (dynamicStrings != null)
        {
            dynamicStrings.DynamicPropertiesChanged.Invoke();
        }

        name += target.Code;
        yield return null;
    }
}
