/// <summary>
/// Scores by a condition: when it is met for the sequence, the ability's base desirability or the
/// target's desirability gains this set's desirability.
/// </summary>
public class AITargetingPreferenceSetCondition : AITargetingPreferenceSet
{
    public ConditionConfig conditionConfig;

    public override void EvaluateAbilityDesirability(BasicSequence sequence, AbilityInstruction abilityInstruction)
    {
        base.EvaluateAbilityDesirability(sequence, abilityInstruction);
        // Solve Condition ability using sequence

        if (conditionConfig.Met(sequence, null))
        {
            float desirabilitySeed = GetDesirability();
            // Added straight onto the ability's base value, which AbilityInstruction first resets
            // to the ability's base weight.
            abilityInstruction.AbilityBaseDesirability += desirabilitySeed;
            abilityInstruction.LogLine("Added " + desirabilitySeed.ToString(), LogType.result);
        }
    }

    public override void EvaluateTargetDesirability(BasicSequence sequence, AbilityInstruction abilityInstruction, TargetQueryInstruction targetQueryInstruction, ITargetable injectedObject)
    {
        base.EvaluateTargetDesirability(sequence, abilityInstruction, targetQueryInstruction, injectedObject);
        // Solve Condition ability using sequence

        if (conditionConfig.Met(sequence, injectedObject as Basic))
        {
            // The target reached the condition cast to Basic, so a target of another type was
            // checked as null.
            targetQueryInstruction.ApplyDesirability(this, GetDesirability());
        }
    }
}
