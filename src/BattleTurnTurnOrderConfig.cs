using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BattleTurnTurnOrderConfig : MonoBehaviour
{
    #region Public member variables

    public BattleTurn battleTurn;
    public List<BattleTurn> turnOrderBefore = new List<BattleTurn>();
    [SerializeField]
    public List<BattleTurn> turnOrderAfter = new List<BattleTurn>();

    #endregion

    /// <summary>
    /// Remove turn orders of combatant (e.g. when killed)
    /// </summary>
    /// <param name="combatant"></param>
    public void RemoveTurnsOfCombatant(ICombatant combatant)
    {
        // Order numbers are renumbered right away so the remaining turns stay 1-based without
        // gaps.
        turnOrderBefore.RemoveAll((x) => x.Combatant == combatant);
        RefreshTurnOrderBefore();
        
        turnOrderAfter.RemoveAll((x) => x.Combatant == combatant);
        RefreshTurnOrderAfter();
    }
    
    public void SaveTurnOrderBefore()
    {
        // Combatants marked to skip turn-order checks keep their previous lists.
        if (battleTurn.TurnSystem.dontCheckTurnOrder)  
        {
            return;
        }

        // make list of turns to know order of turns before execution of current turn
        turnOrderBefore = BasicManager<BattleManager>.instance.CurrentBattle.TurnSystem.UpcomingTurns().Where((x) =>
                x != BasicManager<BattleManager>.instance.CurrentTurn()
                && !x.TurnSystem.ignoreWhenCheckingTurnOrder
                && x.TimeData.Time() - BasicManager<BattleManager>.instance.timeline.CurrentTime < 13
            ) // first, remove all turns we can never reach
            .OrderBy(x => x.TimeData.Time()) // absolute battle TimeData
            .ThenBy(x => x.TurnSystem.Initiative) // these two should then be the unique identifiers
            .ThenBy(x => x.Combatant.CombatantConfiguration.Name) // for easier comparison with inspector
            .ThenBy(x => x.Combatant.UniqueCombatantIdentifier).ToList();
            
        RefreshTurnOrderBefore();
    }

    protected void RefreshTurnOrderBefore()
    {
        // set order number starting with 1
        foreach (var turn in turnOrderBefore)
        {
            // Numbers start at 1. IndexOf is linear, so this step is quadratic in the list length.
            turn.OrderInfo.orderBefore = turnOrderBefore.IndexOf(turn) + 1;
        }
    }

    public void SaveTurnOrderAfter()
    {
        if (battleTurn.TurnSystem.dontCheckTurnOrder)
        {
            return;
        }

        turnOrderAfter = BasicManager<BattleManager>.instance.CurrentBattle.TurnSystem.UpcomingTurns().Where((x) =>
                x != BasicManager<BattleManager>.instance.CurrentTurn()
                && !x.TurnSystem.ignoreWhenCheckingTurnOrder
                && x.TimeData.Time() - BasicManager<BattleManager>.instance.timeline.CurrentTime < 13
            ) // first, remove all turns we can never reach
            .OrderBy(x => x.TimeData.Time()) // absolute battle TimeData
            .ThenBy(x => x.TurnSystem.Initiative) // these two should then be the unique identifiers
            .ThenBy(x => x.Combatant.CombatantConfiguration.Name) // for easier comparison with inspector
            .ThenBy(x => x.Combatant.UniqueCombatantIdentifier).ToList();

        RefreshTurnOrderAfter();
    }
    
    protected void RefreshTurnOrderAfter()
    {
        // Unlike RefreshTurnOrderBefore, this also returns early for skipped combatants.
        if (battleTurn.TurnSystem.dontCheckTurnOrder)
        {
            return;
        }

        // set order number starting with 1
        foreach (var turn in turnOrderAfter)
        {
            turn.OrderInfo.orderAfter = turnOrderAfter.IndexOf(turn) + 1;
        }
    }
    
    public void RefreshTurnOrderDelta()
    {
        foreach (var turn in turnOrderAfter)
        {
            // Positive means the turn moved later. A turn missing from the before list keeps its
            // old orderBefore.
            turn.OrderInfo.turnOrderDelta = turn.OrderInfo.orderAfter - turn.OrderInfo.orderBefore;
        }
    }
    
    public void ResetTurnOrderDelta()
    {
        foreach (var turn in turnOrderAfter)
        {
            turn.OrderInfo.turnOrderDelta = 0;
        }
    }

    public bool HasTurnOrderChanged()
    {
        // True when any turn still in range changed its position.
        return turnOrderAfter.Any((x) => x.OrderInfo.turnOrderDelta != 0);
    }
}
