/*
 * Marks a change in turn order. It plays a sound, counts the change for the tutorial and shows the
 * turn-order tutorial window on the first change only. It then fires the turn-order hook, waits,
 * and resolves queued subsequences. Finally it takes a new before-snapshot on the current turn and
 * zeroes every turn's order info.
 */
using UnityEngine;
using System.Collections;

public class InfoSequenceTurnOrderChanged : BasicSequence
{
    protected override IEnumerator Content() {
        BattleManager.instance.SoundConfig?.Play("turnOrderChange");
        if (TutorialManager.IsInstanceValid) {
            TutorialManager.instance.turnOrderChanged++;

            if (TutorialManager.instance.turnOrderChanged == 1) {
                TutorialManager.instance.InstantiateTutorialWindow(TutorialManager.instance.infoWindowTurnOrder);
            }
        }
        HookManager.instance.onTurnOrderChange.Invoke(this);
        if(Timing().beforeResolution > 0)
            yield return StartCoroutine(TimingManager.instance.WaitForSeconds(Timing().beforeResolution));
        if(subSequences.Count > 0) {
            yield return StartCoroutine(ResolveSubsequences());
        }

        (SequenceTree as SequenceTreeBattle).turn.turnOrderConfig.SaveTurnOrderBefore();
        // Zeroing `orderBefore`, `orderAfter` and `turnOrderDelta` on every turn clears the deltas
        // that this change has just reported.
        foreach(var turn in BattleManager.instance.CurrentBattle.TurnSystem.Turns)
        {
            turn.OrderInfo.orderBefore = 0;
            turn.OrderInfo.orderAfter = 0;
            turn.OrderInfo.turnOrderDelta = 0;
        }
    }
}
