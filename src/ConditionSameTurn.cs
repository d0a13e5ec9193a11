/*
 * True when the injected combatant's upcoming turn happens at the same time as the current
 * battle's current turn.
 */
using TimeLoop;
using UnityEngine;

public class ConditionSameTurn : Condition
{
   public TargetQueryElement targetQuerySource;

   /// <summary>
   /// The combatant of the query source's action, or null when no source is set.
   /// </summary>
   public ICombatant Combatant => targetQuerySource?.Action.Combatant;
   
   public override void Start()
   {
      base.Start();
      if (targetQuerySource == null)
      {
         Debug.LogWarning("No target query source set", this);
      }
   }

   public override bool Met(BasicSequence sequence, Basic injectedObject = null)
   {
      // Bails out when there is no current battle or turn, or when the injected object is not a
      // combatant, so the time reads below have their inputs.
      if (!BasicManager<BattleManager>.instance.CurrentBattle?.TurnSystem.CurrentTurn || !(injectedObject is ICombatant))
      {
         return false;
      }

      ICombatant caller = injectedObject as ICombatant;
      if (caller != null && caller.TurnSystem.UpcomingTurn == null)
      {
         return false;
      }

      int currentTime = BasicManager<BattleManager>.instance.CurrentBattle.TurnSystem.CurrentTurn.TimeData.Time();

      return (((injectedObject as ICombatant).TurnSystem.UpcomingTurn.TimeData.Time() == currentTime));
   }
}
