/*
 * Runs a happening level. It waits until the sequence is finished. On resolution it restores the
 * screen layout, level sequence and run phase stored for the return. It then marks the level
 * active, waits the level's before-completion delay and completes the level, with saving blocked
 * during that time.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Serialization;

public class LevelSequenceHappening : LevelSequence
{
    [FormerlySerializedAs("levelHappening")]
    public Happening Happening;

    public ScreenModeLeft ScreenModuleLeftToReturnTo;
    public ScreenModeRight ScreenModuleRightToReturnTo;
    public LevelSequence LevelSequenceToJumpBackInto;
    public RunPhase RunPhaseToJumpBackInto;

    protected override IEnumerator Content() {
        while(!IsFinished()) {
            yield return null;
        }
    }
    public override IEnumerator Resolve() {
        yield return StartCoroutine(base.Resolve());

        // The return layout, level sequence and run phase must be set before this sequence
        // resolves, or default values are applied.
        ReturnToScreenLayout();
        SavegameManager.instance.IsSavingTemporarilyIllegal = true;
        // The level shows as active during the delay; `Complete` then finalizes it.
        Level.Completion = LevelCompletionStatus.active;
        yield return StartCoroutine(TimingManager.instance.WaitForSeconds(Level.timingLevel.beforeCompletion));
        if(Level != null) {
            Level.Complete();
        }
        SavegameManager.instance.IsSavingTemporarilyIllegal = false;
    }

    private void ReturnToScreenLayout()
    {
        ScreenManager.instance.SetToLayout(ScreenModuleLeftToReturnTo, ScreenModuleRightToReturnTo);

        // The current level sequence is replaced only when a target is set; otherwise it stays as
        // `LevelSequence.Resolve` left it.
        if(LevelSequenceToJumpBackInto)
            SequenceQueue.instance.CurrentLevelSequence = LevelSequenceToJumpBackInto;

        RunManager.instance.currentRun.RunPhase = RunPhaseToJumpBackInto;
    }
}
