/*
 * Base for AI preference sets that score an ability or a target; both evaluate hooks are empty
 * here for subclasses to override.
 */
using UnityEngine;

public abstract class AITargetingPreferenceSet : MonoBehaviour
{
    public float desirability;
    public float desirabilityVarianceMin;
    public float desirabilityVarianceMax;

    public float GetDesirability(int randomSeed = 0)
    {
        // A fixed seed repeats one r in [0,1), so unseeded calls all return the same value;
        // desirability 5, min -1, max 2 yields 4 up to 7.
        System.Random desirabilitySeed = new System.Random(randomSeed);
        return desirability + (float)desirabilitySeed.NextDouble() * (desirabilityVarianceMax - desirabilityVarianceMin) + desirabilityVarianceMin;
    }

    public virtual void EvaluateAbilityDesirability(BasicSequence sequence, AbilityInstruction abilityInstruction)
    {

    }

    public virtual void EvaluateTargetDesirability(BasicSequence sequence, AbilityInstruction abilityInstruction, TargetQueryInstruction targetQueryInstruction, ITargetable injectedObject)
    {

    }
}
