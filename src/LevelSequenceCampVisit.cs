/*
 * Runs a camp visit. It sets the run phase and screen layout, unloads chapter backdrops, records
 * no downpayment for each camp structure, and starts the camp visit. It then waits until the
 * sequence is finished before ending the visit. Resolving moves the run on: either to the act's
 * next chapter, or, when none is left, to the act's completion and a signal on the next act.
 * Saving is blocked during that transition, then a save follows.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

public class LevelSequenceCampVisit : LevelSequence
{
    [SerializeField]
    public Dictionary<CampStructureConfiguration, bool> CampStructureDownpayments = new Dictionary<CampStructureConfiguration, bool>();

    public Act Act { get => Chapter.Act; }

    /// <summary>
    /// True only for a non-null configuration that has an entry whose value is true. Unknown
    /// structures count as not paid.
    /// </summary>
    public bool DidAlreadyPutDownpayment(CampStructureConfiguration campStructureConfiguration)
    {
        return
            campStructureConfiguration &&
            CampStructureDownpayments.ContainsKey(campStructureConfiguration) &&
            CampStructureDownpayments[campStructureConfiguration];
    }

    protected override IEnumerator Content()
    {
        RunManager.instance.currentRun.RunPhase = RunPhase.camp;
        ScreenManager.instance.SetToLayout(ScreenModeLeft.modular, ScreenModeRight.camp);

        // The unload is started on the scene manager's coroutine runner and not awaited, so the
        // visit proceeds while backdrops unload.
        SceneManager.instance.StartCoroutine(SceneManager.instance.UnloadChapterBackdrops());

        EstablishCampStructureDownpayments();

        Camp.instance.StartVisit(this);

        if(InputManager.IsInstanceValid && InputManager.instance.IsUsingNavigation)
        {
            // Only navigation-based input needs a forced initial selection; pointer input selects
            // by itself.
            StartCoroutine(ForceSelectionToFirstUnlockableStructureAfterAFrame());
        }

        // `IsFinished` is polled once per frame; `Content` does not end until the leaving
        // requirements are met.
        while(!IsFinished())
        {
            // Wait until level leaving requirements are fulfilled
            yield return null;
        }

        Camp.instance.EndVisit(this);
    }

    private void EstablishCampStructureDownpayments()
    {
        // `Dictionary.Add` throws on a key that is already present, so this expects distinct
        // configurations and a dictionary without entries for them.
        foreach (var campStructure in Camp.instance.campStructures.Select(x => x.Configuration))
        {

            CampStructureDownpayments.Add(campStructure, false);
        }
    }

    private IEnumerator ForceSelectionToFirstUnlockableStructureAfterAFrame()
    {
        // Selection is deferred to the end of the frame. It targets the first structure in the
        // list, `FirstOrDefault`, and switches input to navigation state.
        yield return new WaitForEndOfFrame();

        InputManager.instance.GameInputController.ForceSelection(Camp.instance.campStructures.FirstOrDefault().RepresentationConfig.PhysicalRepresentation().GetComponent<Selectable>());
        InputManager.instance.GameInputController.ChangeState(GameInputController.State.Navigation);
    }

    public override IEnumerator Resolve() {
        yield return StartCoroutine(base.Resolve());

        // The level is marked complete only after the base resolution, that is, after the visit
        // has ended.
        Level.Completion = LevelCompletionStatus.complete;

        Chapter nextChapter = Act.GetNextChapter(Chapter);
        
        // if there is another chapter, proceed to that chapter
        if (nextChapter)
        {
            // The next chapter's `comingFromCamp` level becomes current before the scene refresh,
            // so the refresh loads for that level.
            WorldManager.instance.CurrentLevel = nextChapter.layoutController.comingFromCamp;
            
            yield return SceneManager.instance.RefreshScenes();

            ScreenManager.instance.SetToLayout(ScreenModeLeft.story, ScreenModeRight.levelSelection);
            SavegameManager.instance.IsSavingTemporarilyIllegal = true;
            RunManager.instance.currentRun.RunPhase = RunPhase.levelSelection;
            yield return TimingManager.instance.WaitForSeconds(.5f);
            // After a 0.5 s pause, the arrival level is marked complete and plays its completion
            // sound, in plain sight on the level-selection layout.
            nextChapter.layoutController.comingFromCamp.Completion = LevelCompletionStatus.complete;
            nextChapter.layoutController.comingFromCamp.SoundConfig?.Play("complete");
        }
        else
        {
            // With no next chapter, the current chapter's backdrop is loaded additively for the
            // level-selection screen before the act is completed.
            yield return SceneManager.instance.StartCoroutine(SceneManager.instance.LoadScene(Chapter.backdrop.code, SceneType.chapterBackdrop, LoadSceneMode.Additive));

            ScreenManager.instance.SetToLayout(ScreenModeLeft.story, ScreenModeRight.levelSelection);

            SavegameManager.instance.IsSavingTemporarilyIllegal = true;
            RunManager.instance.currentRun.RunPhase = RunPhase.levelSelection;

            yield return TimingManager.instance.WaitForSeconds(.5f);

            Act.SetIsComplete();

            // The next act is looked up by ID + 1. If it exists, its rider plays the unlock sound
            // and rattles.
            Act nextAct = WorldManager.instance.GetAct(Act.ID + 1);
            if(nextAct)
            {
                nextAct.Rider.SoundConfig?.Play("unlocked");
                nextAct.Rider.Animator.SetTrigger("Rattle");
            }
        }

        // Saving is allowed again and a save runs at the end of both branches.
        SavegameManager.instance.IsSavingTemporarilyIllegal = false;
        SavegameManager.instance.SaveRun();
    }
}
