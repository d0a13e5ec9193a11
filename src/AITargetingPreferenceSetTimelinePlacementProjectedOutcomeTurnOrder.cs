/*
 * Scores a candidate target by whether the ability's projected grav inflictions would improve the
 * turn order for the benefitting squad. GetTurnTimeList builds the ordered list of upcoming turns
 * for one projection. EvaluateTargetDesirability builds that list twice, once with no inflictions
 * and once with the ability's, and sums each squad's positions in each list. A lower sum means
 * that squad acts earlier overall, and a favourable shift adds a flat GetDesirability(0) that is
 * not scaled by the size of the shift.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class AITargetingPreferenceSetTimelinePlacementProjectedOutcomeTurnOrder : AITargetingPreferenceTimelinePlacement
{
    public InflictionSourceCharge inflictionSource;
    public SquadType benefittingSquad;

    public override void EvaluateTargetDesirability(BasicSequence sequence, AbilityInstruction abilityInstruction, TargetQueryInstruction targetQueryInstruction, ITargetable injectedObject)
    {
        base.EvaluateTargetDesirability(sequence, abilityInstruction, targetQueryInstruction, injectedObject);
        
        // Requires an active battle sequence, since the turn lists come from the current battle
        // and its rival squad.
        if (BasicManager<BattleManager>.instance.CurrentBattleSequence == false)
        {
            targetQueryInstruction.LogLine("No battle", LogType.status);
            return;
        }

        if (injectedObject == null || injectedObject is not ICombatant || injectedObject is not IHasSquad || targetSource.Action.Combatant is not IHasSquad)
        {
            targetQueryInstruction.LogLine("No injected target or injectedObject is not ICombatant or not IHasSquad", LogType.status);
            return;
        }

        if (abilityInstruction == null)
        {
            targetQueryInstruction.LogLine("No ability setting", LogType.status);
            return;
        }

        List<Tuple<ICombatant, int>> combatantTurnsBeforeProjection = GetTurnTimeList(targetQueryInstruction, new List<InflictionCharge>());

        // Positions are list indices, so for the order ally, rival, ally the allies sum is 0 + 2 =
        // 2 and the rivals sum is 1.
        int alliesOrderSumBefore = combatantTurnsBeforeProjection.Where(x => x.Item1 as IHasSquad != null && (x.Item1 as IHasSquad).Squad == ActorSquad).Sum(x => combatantTurnsBeforeProjection.IndexOf(x));
        int rivalsOrderSumBefore = combatantTurnsBeforeProjection.Where(x => x.Item1 as IHasSquad != null && (x.Item1 as IHasSquad).Squad == BasicManager<BattleManager>.instance.CurrentBattle.RivalSquad(ActorSquad)).Sum(x => combatantTurnsBeforeProjection.IndexOf(x));

        List<Tuple<ICombatant, int>> combatantTurnsAfterProjection = GetTurnTimeList(targetQueryInstruction, abilityInstruction.ProjectedGravInflictions);

        int alliesOrderSumAfter = combatantTurnsAfterProjection.Where(x => x.Item1 as IHasSquad != null && (x.Item1 as IHasSquad).Squad == ActorSquad).Sum(x => combatantTurnsAfterProjection.IndexOf(x));
        int rivalsOrderSumAfter = combatantTurnsAfterProjection.Where(x => x.Item1 as IHasSquad != null && (x.Item1 as IHasSquad).Squad == BasicManager<BattleManager>.instance.CurrentBattle.RivalSquad(ActorSquad)).Sum(x => combatantTurnsAfterProjection.IndexOf(x));

        // Because | binds tighter than &&, this reads as allies chosen and either allies moved
        // earlier or rivals moved later; both comparisons are evaluated.
        if (benefittingSquad == SquadType.allies && alliesOrderSumAfter < alliesOrderSumBefore | rivalsOrderSumAfter > rivalsOrderSumBefore)
        {
            targetQueryInstruction.LogLine("Squad Order: Allies before " + alliesOrderSumBefore + ", after: " + alliesOrderSumAfter + 
                ", Rivals before " + rivalsOrderSumBefore + ", after " + rivalsOrderSumAfter, LogType.status);
            targetQueryInstruction.ApplyDesirability(this, GetDesirability(0));
        }
        else if (benefittingSquad == SquadType.rivals && alliesOrderSumAfter > alliesOrderSumBefore | rivalsOrderSumAfter < rivalsOrderSumBefore)
        {
            targetQueryInstruction.LogLine("Squad Order: Allies before " + alliesOrderSumBefore + ", after: " + alliesOrderSumAfter + 
                ", Rivals before " + rivalsOrderSumBefore + ", after " + rivalsOrderSumAfter, LogType.status);
            targetQueryInstruction.ApplyDesirability(this, GetDesirability(0));
        }
    }

    protected List<Tuple<ICombatant, int>> GetTurnTimeList(TargetQueryInstruction targetQueryInstruction, List<InflictionCharge> projectedInflictions)
    {
        List<Tuple<ICombatant, int>> returning = new List<Tuple<ICombatant, int>>();

        // Combatants without an upcoming turn, or flagged ignoreWhenCheckingTurnOrder, are left
        // out of the order.
        foreach (ICombatant item in BasicManager<BattleManager>.instance.CurrentBattle.Combatants(false).Where(x=>x.TurnSystem.UpcomingTurn && x.TurnSystem.ignoreWhenCheckingTurnOrder == false))
        {
            returning.Add(new Tuple<ICombatant, int>(item, item.TurnSystem.UpcomingTurn.TimeData.Time(true, true, projectedInflictions)));
        }

        // Ties on projected time are broken by initiative, then by configuration name, so equal
        // times keep the same relative order in both projections.
        return returning.OrderBy(x => x.Item2).ThenBy(x=>x.Item1.TurnSystem.Initiative).ThenBy(x=>x.Item1.CombatantConfiguration.Name).ToList();
    }
}
