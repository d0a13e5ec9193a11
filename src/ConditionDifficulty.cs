/*
 * Passes when the current run's DifficultyConfiguration is the very configuration assigned to
 * _difficulty; otherwise fails.
 */
using SevenBattlesSTD;
using UnityEngine;

public class ConditionDifficulty : Condition
{
    [SerializeField] private DifficultyConfiguration _difficulty;

    public override bool Met(BasicSequence sequence, Basic injectedObject = null)
    {
        return BasicManager<RunManager>.instance.currentRun.DifficultyConfiguration == _difficulty;
    }
}
