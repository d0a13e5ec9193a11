using System.Linq;
using UnityEngine;

public class ConditionCombatantSharesTimeStep : Condition
{
    public Basic combatantReference;

    public override void Start()
    {
        base.Start();

        // warnings
        if (!combatantReference)
            Debug.LogError("[ConditionCombatantOfCodeOnTimeStep] combatantReference not set", this);
    }

    /// <summary>
    /// True only while the current battle turn is at the time of this combatant's upcoming turn and
    /// another combatant's upcoming turn falls at that same time.
    /// </summary>
    public override bool Met(BasicSequence sequence, Basic target = null)
    {
        if (combatantReference)
        {
            // get the combatant which owns
            // the turn which has the action sequence containing
            // the animation which this event is attached to
            var reference_object = combatantReference as IObjectReference;
            var combatant = reference_object.GetReference(sequence) as ICombatant;

            // check whether another combatant (or multiple) shares the turn with given code
            // shares the turn at the timestep the combatant has its turn
            var timestep = BasicManager<BattleManager>.instance.timeline
                .GetTimeStep(combatant.TurnSystem.UpcomingTurn.TimeData.Time());

            int combatantTime = combatant.TurnSystem.UpcomingTurn.TimeData.Time();

            // check whether we're in that turn right now
            if (BasicManager<BattleManager>.instance.CurrentBattle.TurnSystem.CurrentTurn.TimeData.Time() != combatantTime)
                return false;

            // Compares upcoming turn times, not mere presence on the time step, so a combatant
            // whose upcoming turn lies elsewhere does not count.
            return timestep
                .CombatantsWithTurnsOnTimeStep()
                .Where(otherCombatant => otherCombatant != combatant)
                .Any(otherCombatant => otherCombatant.TurnSystem.UpcomingTurn.TimeData.Time() == combatantTime);
        }

        Debug.LogError("[ConditionCombatantOfCodeOnTimeStep] combatantReference not set", this);
        return false;
    }
}
