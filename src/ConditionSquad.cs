/*
 * Checks whether the target belongs to either the allied or the rival squad, as seen from the
 * target query source's action. GetSquad works out that squad, and Met compares it with the
 * target's own squad.
 */
using TimeLoop;
using UnityEngine;

public class ConditionSquad : Condition
{
  public TargetQueryElement targetQuerySource;
  public SquadChoice squad;

  public override void Start()
  {
    base.Start();
    if (!targetQuerySource)
    {
      Debug.LogWarning("[ConditionSquad] Target Query Source not set",
        this);
    }
  }

  public Squad GetSquad(SquadChoice squad)
  {
    if (squad == SquadChoice.alliedSquad)
    {
      // A module action owned by a backpack takes its squad from the backpack; otherwise the
      // action's combatant supplies it.
      if (targetQuerySource && targetQuerySource.Action)
        if (targetQuerySource.Action.GetRackObject() as Module is { } module)
          if (module.Owner() is Backpack backpack)
            return backpack.Squad;
      if (!targetQuerySource.Action || targetQuerySource.Action.Combatant == null)
      {
        Debug.LogError("[ConditionSquad] Target Query Source's Action's Combatant is null",
          this);
        return null;
      }

      return (targetQuerySource.Action.Combatant as IHasSquad).Squad;
    }

    else
    {
      // The non-allied choice yields the current battle's rival of the squad found the same way as
      // in the allied branch.
      if (targetQuerySource && targetQuerySource.Action)
        if (targetQuerySource.Action.GetRackObject() as Module is { } module)
          if (module.Owner() is Backpack backpack)
            return BasicManager<BattleManager>.instance.CurrentBattle.RivalSquad(backpack.Squad);

      if (!targetQuerySource.Action || targetQuerySource.Action.Combatant == null)
      {
        Debug.LogError("[ConditionSquad] Target Query Source's Action's Combatant is null",
          this);
        return null;
      }

      Squad s = (targetQuerySource.Action.Combatant as IHasSquad).Squad;
      return BasicManager<BattleManager>.instance.CurrentBattle.RivalSquad(s);
    }
  }

  public override bool Met(BasicSequence sequence, Basic target = null)
  {
    if (!target)
    {
      Debug.LogWarning("[ConditionSquad] Target is null");
      return false;
    }

    if (target is IHasSquad hasSquad)
    {
      // A null squad from GetSquad matches only a target whose own squad is null.
      return hasSquad.Squad == GetSquad(squad);
    }

    Debug.LogError("[ConditionSquad] Target is not IHasSquad");
    return false;
  }

}
