/*
 * Pairs a candidate target with the query element that produced it, scores it, and keeps a log of
 * the scoring. EvaluateTargetDesirability resets the score and hands this instruction to either
 * the element's targeting config or each of its preference sets. Those add to the score through
 * ApplyDesirability.
 */
using System.Linq;
using UnityEngine;

[System.Serializable]
public class TargetQueryInstruction : IHasLog
{
    public SequenceLog Log { get { return _sequenceLog; } }
    [SerializeField]
    protected SequenceLog _sequenceLog = new SequenceLog();

    [field: SerializeField]
    public TargetQueryElement TargetSource { get; set; }
    [SerializeField]
    protected Basic _target;
    /// <summary>
    /// The target is stored as a Basic for serialization, so a target that is not a Basic reads
    /// back as null.
    /// </summary>
    public ITargetable Target { get { return _target as ITargetable; } set { _target = value as Basic; } }
    [field: SerializeField]
    public float Desirability { get; set; }

    public TargetQueryInstruction(TargetQueryElement targetSource, ITargetable target)
    {
        TargetSource = targetSource;
        Target = target;
    }

    public void EvaluateTargetDesirability(BasicSequence sequence, AbilityInstruction abilityInstruction)
    {
        this.Desirability = 0;
        
        // A targeting config replaces the preference list entirely; null entries in the list are
        // skipped.
        if (TargetSource.TargetingConfig != null)
        {
            TargetSource.TargetingConfig.EvaluateTargetDesirability(sequence, abilityInstruction, this, Target);
        }
        else
        {
            foreach (AITargetingPreferenceSet item in TargetSource.targetingPreferences.Where(x => x != null))
            {
                item.EvaluateTargetDesirability(sequence, abilityInstruction, this, Target);
            }
        }
    }

    public void ApplyDesirability(AITargetingPreferenceSet preferenceSet, float desirability)
    {
        // Scores add up: two sets applying 2 and 3 give 5.
        Desirability += desirability;
        LogLine("Applied Preference set: " + preferenceSet.name, LogType.status);
        LogLine("Added " + desirability.ToString(), LogType.result);
    }
    
    public void LogLine(string newLine, LogType logType = LogType.status)
    {
        Log.Log(newLine, logType);
    }
}
