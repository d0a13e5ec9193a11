/*
 * Schedules a new upcoming turn in the current battle for a combatant resolved from the element's
 * reference. The turn's time is the timeline's current time plus TimeStepDistance. Afterwards it
 * saves the current turn's turn order, signals that the battle composition changed, then waits and
 * resolves subsequences.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActionElementSequenceTurnCreation : ActionElementSequence
{
    public Basic combatant;
    public ActionElementTurnCreation TurnCreation()
    {
        return ActionElement as ActionElementTurnCreation;
    }
    public override void Start()
    {
        base.Start();
        name = "Natural Disaster Creation Sequence ";
    }

    protected override IEnumerator Content()
    {
        combatant = (TurnCreation().combatantReference as IObjectReference).GetReference(this);

        // A missing reference, or an object that is not an ICombatant, ends the sequence before
        // any turn is created.
        if (!combatant)
        {
            Debug.LogError("[ActionElementSequenceTurnCreation] No combatant", this);
            yield break;
        } else if(combatant is not ICombatant)
        {
            Debug.LogError("[ActionElementSequenceTurnCreation] " + combatant.Code + " is not a combatant", this);
            yield break;
        }
        

        // With a current time of 10 and a step distance of 3, CreateTurn is passed time 13.
        BattleTurn newTurn = (combatant as ICombatant).TurnSystem.CreateTurn(BasicManager<BattleManager>.instance.CurrentBattleSequence, BasicManager<BattleManager>.instance.timeline.CurrentTime + TurnCreation().TimeStepDistance(this));
        (combatant as ICombatant).TurnSystem.UpcomingTurn = newTurn;
        // This runs after UpcomingTurn is set and before BattleCompositionChanged listeners are
        // notified.
        BasicManager<BattleManager>.instance.CurrentBattle.TurnSystem.CurrentTurn.turnOrderConfig.SaveTurnOrderBefore();

        BasicManager<BattleManager>.instance.BattleCompositionChanged.Invoke();

        if (Timing().beforeResolution > 0)
        {
            yield return StartCoroutine(BasicManager<TimingManager>.instance.WaitForSeconds(Timing().beforeResolution));
        }
        if (subSequences.Count > 0)
        {
            yield return StartCoroutine(ResolveSubsequences());
        }
    }
}
