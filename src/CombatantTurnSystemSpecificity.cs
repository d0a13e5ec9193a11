/*
 * Base per-combatant turn behaviour: by default a combatant takes part in combat exactly when its
 * turn system has an upcoming turn.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class CombatantTurnSystemSpecificity : MonoBehaviour
{
    [FormerlySerializedAs("turnConfig")] public CombatantTurnSystem turnSystem;

    [FormerlySerializedAs("dontCreateNextTurn")]
    public bool dontAutomaticallyCreateNextTurn = false;

    public virtual bool IsParticipatingInCombat()
    {
        // UnityEngine.Object converts to bool, so this is false for a missing or destroyed turn.
        return turnSystem.UpcomingTurn;
    }
}
