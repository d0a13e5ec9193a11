/*
 * Button handlers for the camp screen half: leaving the camp, continuing from the tutorial into a
 * new run, or abandoning the tutorial for the title screen. Leaving the camp only marks the
 * current camp visit sequence as finished.
 */
using System.Collections;
using UnityEngine;

public class CampScreen : ScreenHalf
{
    public void Exit()
    {
        // Does nothing when the current level sequence is not a camp visit.
        var campVisit = BasicManager<SequenceQueue>.instance.CurrentLevelSequence as LevelSequenceCampVisit;
        if (campVisit != null)
        {
            campVisit.Phase = SequencePhase.finished;
        }
    }

    public void ContinueRunFromTutorial()
    {
        if(BasicManager<TutorialManager>.instance)
            BasicManager<Game>.instance.StartCoroutine(BasicManager<RunManager>.instance.StartNewRunFromTutorial(BasicManager<TutorialManager>.instance));
    }

    public void ExitTutorial()
    {
        BasicManager<SequenceQueue>.instance.CurrentLevelSequence = null;
        BasicManager<SequenceQueue>.instance.CurrentSequence = null;

        BasicManager<RunManager>.instance.StartCoroutine(ReturnToTitleScreenFromTutorial());
    }

    /// <summary>
    /// The order matters. The run is destroyed and all scenes are unloaded before the title
    /// landscape loads, and the title layout is set last, once the landscape exists.
    /// </summary>
    IEnumerator ReturnToTitleScreenFromTutorial()
    {
        BasicManager<RunManager>.instance.DestroyCurrentRun();

        yield return StartCoroutine(BasicManager<SceneManager>.instance.UnloadAllScenes());

        yield return BasicManager<ScreenManager>.instance.StartCoroutine(BasicManager<ScreenManager>.instance.LoadTitleLandscape());

        BasicManager<Game>.instance.GamePhase = GamePhase.title;
        BasicManager<ScreenManager>.instance.SetToLayout(ScreenModeLeft.title, ScreenModeRight.title);
    }
}
