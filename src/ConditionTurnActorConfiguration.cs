/*
 * Passes when the combatant acting in the current battle turn has one of the listed
 * configurations. With no current turn it logs a warning and fails. A combatant configuration that
 * is not an EntityConfiguration becomes null and matches nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ConditionTurnActorConfiguration : Condition
{
    [SerializeField]
    private List<EntityConfiguration> _actorConfigurations = new List<EntityConfiguration>();

    /// <summary>
    /// The sequence argument is unused, and the turn always comes from the battle manager.
    /// </summary>
    protected BattleTurn Turn(BasicSequence sequence) => BasicManager<BattleManager>.instance.CurrentTurn();

    public override bool Met(BasicSequence sequence, Basic injectedObject = null)
    {
        if (!(bool)(UnityEngine.Object)this.Turn(sequence))
        {
            UnityEngine.Debug.LogWarning((object)(this.ToString() + " has problem with finding current turn"));
            return false;
        }
        return this._actorConfigurations.Contains((object)this.Turn(sequence).Combatant.CombatantConfiguration as EntityConfiguration);
    }
}
