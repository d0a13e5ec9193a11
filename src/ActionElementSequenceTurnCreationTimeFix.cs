/*
 * Recomputes the creation time of a charged target's upcoming turn, but only when that turn's
 * uncapped time lies before the current timeline time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActionElementSequenceTurnCreationTimeFix : ActionElementSequence
{
    public ICombatant target;

    protected override IEnumerator Content()
    {
        name = "Turn Creation Time Fix";

        BattleTurn futureTurn = target.TurnSystem.UpcomingTurn;
        if (target is IHasChargeConfig chargedTarget
        && futureTurn.TimeData.UncappedTime(true, true) < BasicManager<BattleManager>.instance.timeline.CurrentTime)
        {
            // With a current time of 20, charge 4, ability exhaustion 2 and basic exhaustion 1,
            // the creation time becomes 13.
            futureTurn.TimeData.CreationTime = BasicManager<BattleManager>.instance.timeline.CurrentTime - chargedTarget.ChargeConfig.CurrentChargeValue - futureTurn.TimeData.AbilityExhaustion - futureTurn.TimeData.BasicExhaustion;
        }

        yield return null;
    }
}
