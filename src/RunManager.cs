/*
 * Holds the single active Run as a child of this manager and drives its whole lifecycle:
 * generating a fresh run from two chosen characters, restoring one from the savegame, or building
 * tutorial and battleground runs from bundled data, then ending it by exit, game over or win.
 * Every start coroutine unloads the tracked scenes, instantiates a run prefab under this object,
 * fills it by generation or from a data object, raises runStarted, focuses the first player
 * character and then opens either the first act or the current level. The end paths set the run
 * and game phases, stop the run timer, update stats and delete the savegame. currentRun is shared
 * state: SavegameManager reads it when saving, and ReturnToTitleScreen clears it before loading
 * the title landscape.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using UnityEngine;
using UnityEngine.Events;
using Debug = UnityEngine.Debug;

/// <summary>
/// Singleton responsible for everything runwide.
/// </summary>
public class RunManager : BasicManager<RunManager>
{
    // SERIALIZED

    [Header("Run Prefabs")]
    public GameObject runPrefabTwoChapters;

    public GameObject runPrefabFourChapters;

    /// <summary>
    /// Used by NewTutorial as is, whatever the current RunScope.
    /// </summary>
    public GameObject runPrefabTutorial;

    public GameObject runPrefabBattleground;

    /// <summary>
    /// StartGameOver instantiates this under the current run and calls Enter on its
    /// HappeningSpecificity component, so the prefab must carry one.
    /// </summary>
    public GameObject happeningGameOverPrefab;

    /// <summary>
    /// Null while no run exists. Each start path assigns it, and DestroyCurrentRun or
    /// StartNewRunFromTutorial clears it.
    /// </summary>
    [Header("Current Run")]
    public Run currentRun;

    // EVENTS

    [Header("Events")]
    public UnityEvent runStarted = new UnityEvent();

    /// <summary>
    /// Only ExitRun raises this event; EndRunInGameOver and EndRunSuccessfully do not.
    /// </summary>
    public UnityEvent runEnded = new UnityEvent();

    public UnityEvent RunPhaseChanged = new UnityEvent();

    // OTHER

    public event System.Action newRunStarted;

    // METHODS

    public void DestroyCurrentRun()
    {
        // Unity's bool conversion is false both for null and for an already destroyed Run, so this
        // does nothing when there is no run.
        if (currentRun)
        {
            // Destroy the old run completely
            Destroy(currentRun.gameObject);
            // Destroy only takes effect at the end of the frame, so the reference is cleared now
            // to keep other code from reaching the dying run in the meantime.
            currentRun = null;
        }
    }

    /// <summary>
    /// Asynchronously instantiates and generates a new <see cref="currentRun"/> and starts it.
    /// </summary>
    public IEnumerator GenerateAndStartNewRun(
        PlayerCharacterConfiguration character1, PlayerCharacterConfiguration character2)
    {
        // The loading screen is created on demand the first time, because ShowRoutine below needs
        // an instance.
        if (LoadingScreenController.Instance == null)
        {
            yield return StartCoroutine(LoadingScreenController.LoadInstanceRoutine());
        }
        yield return StartCoroutine(LoadingScreenController.Instance.ShowRoutine());
        // Scenes are unloaded only after the loading screen is fully shown, so the teardown
        // happens behind it.
        yield return StartCoroutine(BasicManager<SceneManager>.instance.UnloadAllScenes());

        // Create a new run
        currentRun = InstantiateRunPrefab(BasicManager<ScopeManager>.instance.RunScope);
        // Each character is found by matching the configuration's name against the entry codes,
        // and Find returns null when nothing matches. Colours are randomised for every new run,
        // and the difficulty is whatever DifficultyManager currently has selected.
        currentRun.generationOperation = new RunGenerationOperation(
            currentRun,
            BasicManager<PlayerCharacterFactory>.instance.playerCharacterData.Find(x => x.code == character1.name),
            BasicManager<PlayerCharacterFactory>.instance.playerCharacterData.Find(x => x.code == character2.name),
            CharacterJackColorSettings.GenerateRandomCharacterColors(),
            BasicManager<DifficultyManager>.instance.CurrentDifficultyConfiguration,
            true);
        // Generation must finish before the events fire and before PlayerCharacters()[0] is read
        // below, which needs at least one character in the squad.
        yield return StartCoroutine(currentRun.generationOperation.PerformAsCoroutine());

        // Invoke the RunStarted event
        newRunStarted?.Invoke();
        // newRunStarted fires only on this path; load, tutorial and battleground starts raise just
        // runStarted.
        runStarted.Invoke();

        ModularScreen.instance.focusConfig.Focus(currentRun.playerSquad.PlayerCharacters()[0], true);
        BasicManager<Game>.instance.GamePhase = GamePhase.gamePlay;

        // Change the screens to the correct layout
        currentRun.RunPhase = RunPhase.levelSelection;
        BasicManager<ScreenManager>.instance.SetToLayout(
            ScreenModeLeft.story, ScreenModeRight.levelSelection);

        // The first act is unlocked and entered while the loading screen still covers the view, so
        // it is hidden over a ready level selection.
        yield return StartCoroutine(currentRun.worldManager.Acts.First().UnlockAndSetToAct());

        yield return StartCoroutine(LoadingScreenController.Instance.HideRoutine());
    }

    /// <summary>
    /// Asynchronously loads (and instanciates) a <see cref="currentRun"/>.
    /// </summary>
    public IEnumerator LoadAndStartRun()
    {
        // IsLoading stays true until the run has been established and the scenes unloaded, so
        // loadingChanged listeners see the whole restore window.
        BasicManager<SavegameManager>.instance.IsLoading = true;

        if (LoadingScreenController.Instance == null)
        {
            yield return StartCoroutine(LoadingScreenController.LoadInstanceRoutine());
        }
        yield return StartCoroutine(LoadingScreenController.Instance.ShowRoutine());

        // LoadRunData prefers run.xml when XML saving is enabled, falls back to run.sav, and
        // returns null when neither exists.
        var loadedRunPlan = BasicManager<SavegameManager>.instance.LoadRunData();

        // Unlike generation, here the run is instantiated and established from data before the old
        // scenes are unloaded.
        currentRun = InstantiateRunPrefab(BasicManager<ScopeManager>.instance.RunScope);
        currentRun.EstablishFromDataObject(loadedRunPlan);

        yield return StartCoroutine(BasicManager<SceneManager>.instance.UnloadAllScenes());

        // WaitForSeconds suspends for at least one frame before IsLoading is cleared.
        yield return new WaitForSeconds(0.01f);
        BasicManager<SavegameManager>.instance.IsLoading = false;

        runStarted.Invoke();

        ModularScreen.instance.focusConfig.Focus(currentRun.playerSquad.PlayerCharacters()[0], true);
        BasicManager<Game>.instance.GamePhase = GamePhase.gamePlay;
        currentRun.RunPhase = RunPhase.levelSelection;
        BasicManager<ScreenManager>.instance.SetToLayout(
            ScreenModeLeft.story, ScreenModeRight.levelSelection);

        // Raised by hand once the layout is set, so world listeners react to the restored level
        // just as they would to a normal level change.
        currentRun.worldManager.LevelChanged.Invoke();

        yield return StartCoroutine(LoadingScreenController.Instance.HideRoutine());
    }

    /// <summary>
    /// Builds the run from a bundled data object instead of generating it. There is no loading
    /// screen and no RunPhase change; the current level is entered directly rather than opening
    /// level selection.
    /// </summary>
    public IEnumerator NewTutorial()
    {
        // The plan comes from the "tutorial" TextAsset in Resources; the as-cast gives null if the
        // deserialised object is not a DataObjectRun.
        var runPlan = DataObject.DeserializeFromText(
                         Resources.Load<TextAsset>("tutorial").text,
                         typeof(DataObjectRun)) as DataObjectRun;

        currentRun = InstantiateRunPrefab(runPrefabTutorial);
        currentRun.EstablishFromDataObject(runPlan);

        yield return StartCoroutine(BasicManager<SceneManager>.instance.UnloadAllScenes());

        ModularScreen.instance.focusConfig.Focus(currentRun.playerSquad.PlayerCharacters()[0], true);
        BasicManager<Game>.instance.GamePhase = GamePhase.gamePlay;

        runStarted.Invoke();

        yield return StartCoroutine(currentRun.worldManager.CurrentLevel.Enter());
    }

    /// <summary>
    /// Mid-tutorial, start the run generation and starting sequence.
    /// </summary>
    public IEnumerator StartNewRunFromTutorial(TutorialManager tutorial)
    {
        // SetToLayout pushes the outgoing layout on each call, so calling it here and again below
        // leaves two entries on the layout stack.
        BasicManager<ScreenManager>.instance.SetToLayout(
            ScreenModeLeft.story, ScreenModeRight.levelSelection);

        // The module bought in the tutorial camp goes to ModuleSalvageManager before the tutorial
        // run object that holds it is destroyed below.
        if (tutorial.ModuleBoughtInCamp != null)
        {
            BasicManager<ModuleSalvageManager>.instance.SalvageModule(
                tutorial.ModuleBoughtInCamp, false);
        }

        if (currentRun)
        {
            Destroy(currentRun.gameObject);
            currentRun = null;
        }

        yield return StartCoroutine(BasicManager<SceneManager>.instance.UnloadAllScenes());

        // Create a new run with the lowest difficulty
        currentRun = InstantiateRunPrefab(BasicManager<ScopeManager>.instance.RunScope);
        // Index 0 is stored as the current difficulty so later reads agree with what the
        // generation below uses; this needs at least one configuration in the list.
        BasicManager<DifficultyManager>.instance.CurrentDifficultyConfiguration =
            BasicManager<DifficultyManager>.instance.DifficultyConfigurations[0];
        // Unlike GenerateAndStartNewRun, the characters come from the tutorial's own
        // configurations and the jack colours are a fixed set rather than random ones.
        var generation = new RunGenerationOperation(
            currentRun,
            BasicManager<PlayerCharacterFactory>.instance.playerCharacterData.Find(
                x => x.code == tutorial.SlopperJohnsonConfig.name),
            BasicManager<PlayerCharacterFactory>.instance.playerCharacterData.Find(
                x => x.code == tutorial.SlopperJacksonConfig.name),
            new CharacterJackColorSettings(
                JackColor.red, JackColor.green, JackColor.blue, JackColor.blue, JackColor.green, JackColor.red),
            // Always use the lowest difficulty
            BasicManager<DifficultyManager>.instance.DifficultyConfigurations[0],
            true);
        // Yielding the enumerator directly makes Unity run it as a nested coroutine to the end
        // before continuing.
        yield return generation.PerformAsCoroutine();

        // Invoke the RunStarted event
        runStarted.Invoke();

        ModularScreen.instance.focusConfig.Focus(currentRun.playerSquad.PlayerCharacters()[0], true);

        // Change the screens to the correct layout
        currentRun.RunPhase = RunPhase.levelSelection;
        BasicManager<ScreenManager>.instance.SetToLayout(
            ScreenModeLeft.story, ScreenModeRight.levelSelection);

        // Prepare intro act
        yield return StartCoroutine(currentRun.worldManager.Acts.First().UnlockAndSetToAct());
    }

    /// <summary>
    /// Same sequence as NewTutorial, but with the "battleground" resource and its own prefab.
    /// </summary>
    public IEnumerator NewBattleground()
    {
        var runPlan = DataObject.DeserializeFromText(
                         Resources.Load<TextAsset>("battleground").text,
                         typeof(DataObjectRun)) as DataObjectRun;

        currentRun = InstantiateRunPrefab(runPrefabBattleground);
        currentRun.EstablishFromDataObject(runPlan);

        yield return StartCoroutine(BasicManager<SceneManager>.instance.UnloadAllScenes());

        ModularScreen.instance.focusConfig.Focus(currentRun.playerSquad.PlayerCharacters()[0], true);
        BasicManager<Game>.instance.GamePhase = GamePhase.gamePlay;

        runStarted.Invoke();

        yield return StartCoroutine(currentRun.worldManager.CurrentLevel.Enter());
    }

    /// <summary>
    /// Prematurely ends a running run from the side of the menu. No game over.
    /// </summary>
    public void ExitRun()
    {
        // Analytics event
        BasicManager<AnalyticsManager>.instance.SendAnalyticsEvent(
            "runExited",
            new Dictionary<string, object>
            {
                { "chapterID", currentRun.worldManager.CurrentChapter.ID },
                { "chapterCode", currentRun.worldManager.CurrentChapter.Code },
                { "duration", currentRun.timer.TimeInMinutesRounded() },
                { "handicap", currentRun.RunHandicap.BattleRatingHandicap },
            });

        // Analytics above read the current chapter, timer and handicap, so a run must exist.
        // Unlike the game over and win paths, this leaves the savegame on disk.
        runEnded.Invoke();

        // Runs on this manager; it destroys the run first and then brings up the title screen.
        StartCoroutine(ReturnToTitleScreen());
    }

    /// <summary>
    /// Ongoing battle or sequence cleanly interrupted.
    /// </summary>
    public void AbandonRun()
    {
        // During a battle, both the current sequence and the battle sequence are aborted. Outside
        // a battle, the game over happening is spawned instead.
        if (BasicManager<BattleManager>.instance.CurrentBattle)
        {
            BasicManager<SequenceQueue>.instance.CurrentSequence.Abort();
            BasicManager<BattleManager>.instance.CurrentBattleSequence.Abort();
        }
        else
        {
            StartGameOver(BasicManager<SequenceQueue>.instance.CurrentSequence);
        }
    }

    /// <summary>
    /// Unlike EndRunSuccessfully, this sends no analytics and keeps the salvaged module.
    /// </summary>
    public void EndRunInGameOver()
    {
        // End gameplay
        currentRun.RunPhase = RunPhase.runEnded;
        BasicManager<Game>.instance.GamePhase = GamePhase.afterRun;

        // Stop timer
        currentRun.timer.enabled = false;

        BasicManager<StatsManager>.instance.RunsLost.Increment(1);

        // Deleting the save also sets HasSaveGame to false, so nothing is left to continue.
        BasicManager<SavegameManager>.instance.RemoveSaveGame();
    }

    public void EndRunSuccessfully()
    {
        currentRun.RunPhase = RunPhase.runEnded;
        BasicManager<Game>.instance.GamePhase = GamePhase.afterRun;

        // Analytics event
        BasicManager<AnalyticsManager>.instance.SendAnalyticsEvent(
            "runFinished",
            new Dictionary<string, object>
            {
                { "duration", currentRun.timer.TimeInMinutesRounded() },
                { "handicap", currentRun.RunHandicap.BattleRatingHandicap },
            });

        // Stop timer
        currentRun.timer.enabled = false;

        // A won run counts toward RunsWon; EndRunInGameOver counts RunsLost instead.
        BasicManager<StatsManager>.instance.RunsWon.Increment(1);

        // Remove the salvaged module because we won the run.
        BasicManager<ModuleSalvageManager>.instance.RemoveSalvagedModule();

        // The save is removed only after the stats and the salvaged module are updated.
        BasicManager<SavegameManager>.instance.RemoveSaveGame();
    }

    /// <summary>
    /// Any scope other than TwoChapters falls back to the four chapter prefab.
    /// </summary>
    protected Run InstantiateRunPrefab(RunScope scope)
    {
        if (scope == RunScope.TwoChapters)
        {
            return InstantiateRunPrefab(runPrefabTwoChapters);
        }

        return InstantiateRunPrefab(runPrefabFourChapters);
    }

    protected Run InstantiateRunPrefab(GameObject runPrefab)
    {
        // The clone is parented to this manager and then moved to its local origin; SetParent
        // keeps the world position, so the reset below is needed. GetComponent returns null if the
        // prefab has no Run.
        var runObject = Instantiate(runPrefab);
        runObject.transform.SetParent(transform);
        runObject.transform.localPosition = Vector3.zero;
        return runObject.GetComponent<Run>();
    }

    /// <summary>
    /// Called by sequences to end a run in failure. Spawns the game over happening.
    /// </summary>
    public void StartGameOver(BasicSequence parentSequence)
    {
        // Instatiate the game over happening
        var g = Instantiate(happeningGameOverPrefab);
        // Parenting to the run means DestroyCurrentRun also destroys the happening along with the
        // run.
        g.transform.SetParent(currentRun.transform);
        g.GetComponent<HappeningSpecificity>().Enter();
    }

    /// <summary>
    /// Restarts from the title screen.
    /// </summary>
    public void Restart()
    {
        // Same path as ExitRun, but without the analytics event and runEnded.
        StartCoroutine(ReturnToTitleScreen());
    }

    public IEnumerator ReturnToTitleScreen()
    {
        // The run is destroyed before the scenes are unloaded, so nothing from the old run
        // survives the switch to the title.
        DestroyCurrentRun();
        yield return StartCoroutine(BasicManager<SceneManager>.instance.UnloadAllScenes());
        // LoadTitleLandscape unloads all scenes again and then loads the title landscape scene; it
        // is started on ScreenManager, which then owns the coroutine.
        yield return BasicManager<ScreenManager>.instance.StartCoroutine(
            BasicManager<ScreenManager>.instance.LoadTitleLandscape());

        BasicManager<Game>.instance.GamePhase = GamePhase.title;
        BasicManager<ScreenManager>.instance.SetToLayout(ScreenModeLeft.title, ScreenModeRight.title);

        // StrikeClose is started but not awaited, so this coroutine ends right away.
        BasicManager<ScreenManager>.instance.StartCoroutine(TitleLandscape.instance.StrikeClose());
    }
}
