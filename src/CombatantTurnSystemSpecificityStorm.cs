/*
 * Schedules the storm combatant's turns. The storm's start is its base value plus the difficulty
 * modifier, the run handicap and a per-battle modifier, and never earlier than 6. On every time
 * step a storm turn may be scheduled 13 steps ahead. Start hooks battle beginning (which resets
 * the per-battle modifier), battle end (which destroys storm turns) and time steps.
 * AdvanceStormByOne and RepelStormByOne move the modifier and every existing storm turn by one
 * step.
 */
using System.Collections.Generic;
using System.Linq;
using FMODUnity;
using UnityEngine;

public class CombatantTurnSystemSpecificityStorm : CombatantTurnSystemSpecificityNaturalDisaster
{
    public bool stormIllegal;

    public NaturalDisaster Storm()
    {
        return turnSystem.Combatant as NaturalDisaster;
    }

    /// <summary>
    /// Offsets after the storm begins at which turns appear; CheckForIntroductionOfStorm compares
    /// them modulo the array length.
    /// </summary>
    public int[] stormIncreaseAfterBeginningStorm = {0, 13, 26};

    [SerializeField] int _beginningOfStorm;
    [SerializeField] int _beginningOfStormModifierForBattle;

    public int BeginningOfStorm
    {
        get => _beginningOfStorm;
        set
        {
            _beginningOfStorm = value;
            BasicManager<BattleManager>.instance.BeginningOfStormChanged.Invoke();
            BasicManager<BattleManager>.instance.timeline.ConfigurationChanged.Invoke();
        }
    }
    
    public int BeginningOfStormModifierForBattle
    {
        get => _beginningOfStormModifierForBattle;
        set
        {
            _beginningOfStormModifierForBattle = value;
            BasicManager<BattleManager>.instance.BeginningOfStormChanged.Invoke();
        }
    }
    /// <summary>
    /// Base 10, static modifier 2, handicap -3 and per-battle modifier -1 give 8; a sum of 4 is
    /// raised to 6.
    /// </summary>
    public int TotalBeginningOfStorm => Mathf.Max(6, BeginningOfStorm + BasicManager<RunManager>.instance.currentRun.DifficultyConfiguration.staticStormModifier + BasicManager<RunManager>.instance.currentRun.RunHandicap.StormHandicap + BeginningOfStormModifierForBattle);

    public List<BattleTurn> StormTurns()
    {
        return BasicManager<BattleManager>.instance.CurrentBattle.TurnSystem.Turns.Where(x => x.Combatant == Storm()).ToList();
    }

    public bool IsStormActive(int absoluteTime)
    {
        return absoluteTime >= TotalBeginningOfStorm;
    }

    public void Start()
    {
        BasicManager<HookManager>.instance.onBeginningOfBattle.AddListener(OnBeginningOfBattle);
        BasicManager<HookManager>.instance.onEndOfBattle.AddListener(OnEndOfBattle);
        BasicManager<HookManager>.instance.onBeginningOfTimeStep.AddListener(CheckForIntroductionOfStorm);
    }

    public void OnBeginningOfBattle(BattleSequence battle)
    {
        if (BasicManager<BattleManager>.instance.CurrentBattle) //This is a workaround for not resetting the modifier when the battle is not yet there, which is the case after the first cutscene of a new run
            BeginningOfStormModifierForBattle = 0;
    }

    public void CheckForIntroductionOfStorm(BasicSequence sequence)
    {
        // Nothing is scheduled if the storm is marked illegal or the current chapter does not list
        // this storm among its natural disasters.
        if (stormIllegal || !BasicManager<WorldManager>.instance.CurrentChapter.naturalDisasters.Contains(Storm()))
            return;

        for (int i = 0; i < stormIncreaseAfterBeginningStorm.Length; i++)
        {
            // The offsets {0,13,26} modulo 3 are {0,1,2}. At CurrentTime 20 with a start of 8 the
            // residue is 0 and matches offset 0, and 20+13-8=25>=0, so a turn is created at 33. At
            // CurrentTime 10 the residue 2 matches offset 26, but 15<26, so no turn is created.
            if ((BasicManager<BattleManager>.instance.timeline.CurrentTime - TotalBeginningOfStorm) % stormIncreaseAfterBeginningStorm.Length == stormIncreaseAfterBeginningStorm[i] % stormIncreaseAfterBeginningStorm.Length
                && BasicManager<BattleManager>.instance.timeline.CurrentTime + 13 - TotalBeginningOfStorm >= stormIncreaseAfterBeginningStorm[i])
            {
                CreateStormTurn(BasicManager<BattleManager>.instance.timeline.CurrentTime + 13);
            }
        }
    }

    protected void CreateStormTurn(int time)
    {
        // A step that already holds a turn from a combatant named "naturaldisaster-storm" gets no
        // second one, and times that are not in the future are rejected.
        if (BasicManager<BattleManager>.instance.timeline.GetTimeStep(time).CombatantsWithTurnsOnTimeStep(null).Any(otherCombatant => otherCombatant.CombatantConfiguration.Name == "naturaldisaster-storm"))
            return;

        if (time <= BasicManager<BattleManager>.instance.timeline.CurrentTime)
            return;

        // CreateTurn returns null without a battle sequence, and UpcomingTurn is then set to null.
        var turn = turnSystem.CreateTurn(BasicManager<BattleManager>.instance.CurrentBattleSequence, time);
        turnSystem.UpcomingTurn = turn;
        BasicManager<BattleManager>.instance.BattleCompositionChanged.Invoke();
    }

    /// <summary>
    /// The modifier setter raises BeginningOfStormChanged. Every storm turn moves one step earlier,
    /// then the introduction check runs again, because the earlier start can make a new turn due at
    /// once.
    /// </summary>
    public void AdvanceStormByOne()
    {
        (Storm().TurnSystem.specificity as CombatantTurnSystemSpecificityStorm).BeginningOfStormModifierForBattle--;

        foreach (var stormTurn in StormTurns())
            stormTurn.TimeData.CreationTime--;

        //Spawn new turn if that is applicable
        CheckForIntroductionOfStorm(BasicManager<SequenceQueue>.instance.CurrentSequence);
        BasicManager<BattleManager>.instance.timeline.ConfigurationChanged.Invoke();
    }

    /// <summary>
    /// Storm turns pushed past CurrentTime+13 are destroyed, outside the window that
    /// CheckForIntroductionOfStorm schedules into.
    /// </summary>
    public void RepelStormByOne()
    {
        (Storm().TurnSystem.specificity as CombatantTurnSystemSpecificityStorm).BeginningOfStormModifierForBattle++;

        foreach (var stormTurn in StormTurns())
        {
            stormTurn.TimeData.CreationTime++;

            if (stormTurn.TimeData.CreationTime > BasicManager<BattleManager>.instance.timeline.CurrentTime + 13)
            {
                Object.Destroy(stormTurn.gameObject);
                Debug.Log("Destroying Storm Turn");
            }
        }
    }

    public void OnEndOfBattle(BattleSequence battle)
    {
        foreach (var stormTurn in StormTurns())
            Object.Destroy(stormTurn.gameObject);
    }

}
