/*
 * Asks the injected combatant's AI config whether it benefits from receiving a positive charge. An
 * injected IObjectReference is resolved one hop first, and its answer is final. Otherwise a
 * directly injected ICombatant is checked, and no injection gives false.
 */
using TimeLoop;
using UnityEngine;

public class ConditionProfitsFromGravCharge : Condition
{
    public override bool Met(BasicSequence sequence, Basic injectedObject = null)
    {
        if (injectedObject)
        {
            IObjectReference objectReference = injectedObject as IObjectReference;
            if (objectReference != null)
            {
                ICombatant combatant = objectReference.GetReference(sequence) as ICombatant;
                return combatant != null && combatant.AIConfig().BenefitsFromReceivingPositiveCharge();
            }
        }
        if (injectedObject)
        {
            ICombatant combatant = injectedObject as ICombatant;
            if (combatant != null)
            {
                return combatant.AIConfig().BenefitsFromReceivingPositiveCharge();
            }
        }

        return false;
    }
}
