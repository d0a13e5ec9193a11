using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

[System.Serializable]
public class BattleTurnSystem : MonoBehaviour, ISerializable
{
    public int constantToAddToInitialTurnTime = 3;
    [SerializeField] private Dictionary<Basic, int> _initialPlusRandomizedPhasings = new Dictionary<Basic, int>();
    [SerializeField] [UnityEngine.Serialization.FormerlySerializedAs("battle")] private LevelContentBattle _battle;
    [SerializeField] protected BattleTurn _currentTurn;

    public bool DontRandomizeInitialPhasing;

    public List<BattleTurn> Turns = new List<BattleTurn>();

    public LevelContentBattle Battle => _battle;

    public BattleTurn CurrentTurn
    {
        get => _currentTurn;
        set
        {
            _currentTurn = value;
            BasicManager<BattleManager>.instance.CurrentTurnChanged.Invoke();
        }
    }

    /// <summary>
    /// Find next turn
    /// </summary>
    public BattleTurn NextTurn()
    {
        // Null when no unfinished turn remains.
        return GetUpcomingTurnsOrdered().FirstOrDefault();
    }

    /// <summary>
    /// All upcoming turns.
    /// Also includes turns of combatants which have been removed from battle (like when NaturalDisaster despawns), but still have their Battle Turn in upcoming turns list.
    /// </summary>
    public IEnumerable<BattleTurn> UpcomingTurns()
    {
        // Null entries and finished turns are dropped; turns of despawned combatants stay in.
        return Turns.Where((x) => x != null && x.IsFinished() == false);
    }

    /// <summary>
    /// Returns all turns so that they are ordered by Time (ASC), Initiative (ASC), Name (ASC). Then we can evaluate which turn comes next. Loop when necessary.
    /// </summary>
    /// <param name="projectedInflictions">InflictionCharge Projection not yet applied that affects the lookahead (as count + factuality)</param>
    public IEnumerable<BattleTurn> GetUpcomingTurnsOrdered(IEnumerable<InflictionCharge> projectedInflictions = null)
    {
        // Time first, then initiative, name and unique identifier as tie-breakers so the order is
        // deterministic. Here time takes projected inflictions into account; OrderTurns uses plain
        // time.
        return UpcomingTurns()
            .OrderBy(x => x.TimeData.Time(true, true, projectedInflictions)) // absolute battle TimeData
                .ThenBy(x => x.TurnSystem.Initiative) // these two should then be the unique identifiers
                .ThenBy(x => x.Combatant.CombatantConfiguration.Name) // for easier comparison with inspector
                .ThenBy(x => x.Combatant.UniqueCombatantIdentifier);
    }
    
    /// <summary>
    /// Each absolute time point can occur multiple times in the turn system.
    /// </summary>
    /// <param name="absoluteTime"></param>
    /// <param name="projectedInflictions">InflictionCharge Projection not yet applied that affects the lookahead (as count + factuality)</param>
    /// <returns></returns>
    public IEnumerable<BattleTurn> GetUpcomingTurnsOnAbsoluteTime(int absoluteTime, IEnumerable<InflictionCharge> projectedInflictions = null)
    {
        // Compares with the same projected time as the ordered list, so both agree on which turns
        // share a time point.
        return UpcomingTurns().Where((x) => x.TimeData.Time(true, true, projectedInflictions) == absoluteTime);
    }

    /// <summary>
    /// Add turn to battle
    /// </summary>
    public void AddTurn(BattleTurn newTurn)
    {
        Turns.Add(newTurn);
        
        OrderTurns();
    }

    /// <summary>
    /// Remove turn from battle
    /// </summary>
    public void RemoveTurn(BattleTurn turn)
    {
        // The list is re-sorted even when the turn was not present.
        if (Turns.Contains(turn))
        {
            Turns.Remove(turn);
        }
        
        OrderTurns();
    }

    /// <summary>
    /// Sorts the turn list by time, initiative, name and combatant identifier.
    /// </summary>
    protected void OrderTurns()
    {
        // Re-sorted on every change because later code reads Turns in order.
        Turns = Turns.OrderBy(x => x.TimeData.Time()) // absolute battle TimeData
            .ThenBy(x => x.TurnSystem.Initiative) // these two should then be the unique identifiers
            .ThenBy(x => x.Combatant.CombatantConfiguration.Name) // for easier comparison with inspector
            .ThenBy(x => x.Combatant.UniqueCombatantIdentifier)
            .ToList();
    }

    /// <summary>
    /// This method is needed by battle for creating the first turns. Phasing values are set in the TurnConfiguration.
    /// </summary>
    public void CreateInitialTurns()
    {
        // Cleared first because enemies and disasters choose phasings relative to those already
        // placed in this run.
        _initialPlusRandomizedPhasings.Clear();
        
        // Order matters: player phasings must exist before enemies take the minimum of them.
        CreateInitialTurnsOfPlayerCharacters();
        
        CreateInitialTurnsOfEnemies();
        
        CreateInitialTurnsOfNaturalDisasters();
    }

    /// <summary>
    /// First run: For each team member add turns according to initial phasing
    /// </summary>
    /// <returns></returns>
    private void CreateInitialTurnsOfPlayerCharacters()
    {
        // Dead characters get no initial turn.
        foreach (var character in Battle.PlayerSquad.Characters().Where((x) => x.HPConfig.IsDead == false)) // > 0
        {
            var randomPhasing = 0;
                        
            if (!DontRandomizeInitialPhasing && !character.TurnSystem.DontRandomizeInitialPhasing)
            {
                // Adds 0 to 5, since the upper bound is exclusive.
                randomPhasing += Random.Range(0,6);
            }
            
            var phasing = character.TurnSystem.InitialPhasing + randomPhasing;
            
            CreateInitialTurn(character, phasing);
        }
    }

    private void CreateInitialTurnsOfEnemies()
    {
        
        // Second run: For each enemy,  add turns according to initial phasing, dependent on party
        foreach (var enemy in Battle.EnemySquad.Characters())
        {
            var randomInitializationBonus = 0;
                    
            if (!DontRandomizeInitialPhasing && !enemy.TurnSystem.DontRandomizeInitialPhasing)
            {
                // valid if there are no conflicts with turn system

                if (_initialPlusRandomizedPhasings.Values.Count > 0)
                {
                    // Adds minimum+1 to minimum+5 of phasings placed so far. Example: min 2 gives
                    // 3 to 7. Skipped when nothing is placed yet.
                    randomInitializationBonus += Random.Range(_initialPlusRandomizedPhasings.Values.Min() + 1, _initialPlusRandomizedPhasings.Values.Min() + 6);
                }
            }
                    
            // The +1 makes the configured maximum inclusive in the int Range.
            var individualPhasingOffset = Random.Range(enemy.CombatantConfiguration.CombatantSpecificPhasingMinimum, enemy.CombatantConfiguration.CombatantSpecificPhasingMaximum + 1);
                    
            var phasing = enemy.TurnSystem.InitialPhasing + individualPhasingOffset + randomInitializationBonus;
                    
            CreateInitialTurn(enemy, phasing);
        }
    }
    
    private void CreateInitialTurnsOfNaturalDisasters()
    {
        // Third run like second, but for natural disasters

        foreach (var naturalDisaster in Battle.Level.Chapter.naturalDisasters.Where((x) => x != null && x.TurnSystem.specificity.IsParticipatingInCombat()))
        {
            var randomInitializationBonus = 0;
                    
            if (!DontRandomizeInitialPhasing && !naturalDisaster.TurnSystem.DontRandomizeInitialPhasing)
            {
                // valid if there are no conflicts with turn system
                var uniqueValues = new List<int>();

                // run from minimum + 1 to minimum + 7
                for (int i = _initialPlusRandomizedPhasings.Values.Min() + 1; i < _initialPlusRandomizedPhasings.Values.Min() + 7; i++)
                {
                    // Candidates are InitialPhasing+min+1 through InitialPhasing+min+6, six
                    // values.
                    uniqueValues.Add(naturalDisaster.TurnSystem.InitialPhasing + i);
                }

                // Removes phasings already taken, so a disaster prefers a time slot no other
                // combatant holds.
                uniqueValues = uniqueValues.Except(_initialPlusRandomizedPhasings.Values).ToList();

                if (uniqueValues.Count > 0)
                {
                    // use unoccupied
                    randomInitializationBonus = uniqueValues.RandomElement() - naturalDisaster.TurnSystem.InitialPhasing;
                }
                else
                {
                    // otherwise random bonus
                    randomInitializationBonus += Random.Range(_initialPlusRandomizedPhasings.Values.Min() + 1, _initialPlusRandomizedPhasings.Values.Min() + 7);
                }
            }
                    
            var individualPhasingOffset = Random.Range(naturalDisaster.CombatantConfiguration.CombatantSpecificPhasingMinimum, naturalDisaster.CombatantConfiguration.CombatantSpecificPhasingMaximum + 1);
                    
            var phasing = naturalDisaster.TurnSystem.InitialPhasing + individualPhasingOffset + randomInitializationBonus;
                    
            CreateInitialTurn(naturalDisaster, phasing);
        }
        
    }

    private void CreateInitialTurn(ICombatant combatant, int phasing)
    {
        // The turn starts at constantToAddToInitialTurnTime plus phasing, e.g. 3 + 4 = 7.
        var turn = combatant.TurnSystem.CreateTurn(
            Battle.battleSequence, 0, constantToAddToInitialTurnTime + phasing)
            ;
                    
        combatant.TurnSystem.UpcomingTurn = turn;
        
        // Dictionary Add throws if the same combatant gets two initial turns in one run.
        _initialPlusRandomizedPhasings.Add(combatant as Basic, phasing);
    }

    /// <summary>
    /// Set IsAborted for all turns
    /// </summary>
    public void AbortAllTurns()
    {
        foreach (var turn in Turns)
        {
            turn.Abort();
        }
    }
    /// <summary>
    /// Destroys the game objects of all turns.
    /// </summary>
    public void DestroyAllTurns()
    {
        // Iterates over a copy because destroying turns can remove them from Turns.
        foreach (var turn in Turns.ToList()) // loop through copy so no error for when collection is changed
        {
            Destroy(turn.gameObject);
        }
    }

    #region interface ISerializable

    public void EstablishFromDataObject(DataObject dataObject)
    {
        var dataObjectTurnSystem = (DataObjectBattleTurnSystem)dataObject;

    }

    public DataObject ToDataObject(DataObject dataObject)
    {
        return dataObject as DataObjectBattleTurnSystem;

    }
    #endregion
}
