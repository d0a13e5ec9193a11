using System.Linq;
using UnityEngine;

/// <summary>
/// Condition to check for the presence of another combatant on a timestep
/// </summary>
public class ConditionCombatantOfCodeOnTimeStep : Condition
{
    public Basic combatantReference;
    public string combatantCode;

    public override void Start()
    {
        base.Start();

        // warnings
        if (!combatantReference)
            Debug.LogError("[ConditionCombatantOfCodeOnTimeStep] combatantReference not set", this);
    }

    /// <summary>
    /// True when any other combatant whose configuration Name equals combatantCode has a turn on
    /// the time step of this combatant's upcoming turn.
    /// </summary>
    public override bool Met(BasicSequence sequence, Basic target = null)
    {
        if (combatantReference)
        {
            // get the combatant which owns
            // the turn which has the action sequence containing
            // the animation which this event is attached to
            var reference_object = combatantReference as IObjectReference;
            // The reference is assumed to resolve to an ICombatant with an upcoming turn, since
            // neither is checked before use.
            var combatant = reference_object.GetReference(sequence) as ICombatant;

            // check whether another combatant with given code
            // shares the turn at the timestep the combatant has its turn
            return BasicManager<BattleManager>.instance.timeline
                .GetTimeStep(combatant.TurnSystem.UpcomingTurn.TimeData.Time())
                .CombatantsWithTurnsOnTimeStep()
                .Where(otherCombatant => otherCombatant != combatant)
                .Any(otherCombatant => otherCombatant.CombatantConfiguration.Name == combatantCode);
        }

        Debug.LogError("[ConditionCombatantOfCodeOnTimeStep] combatantReference not set", this);
        return false;
    }
}
