/*
 * Starts runs the ways the title does and checks the world each one leaves: a new run from a
 * generated design, a saved run loaded after a scene restart, and the tutorial and battleground
 * runs loaded from resources. The resource cases first start a run, turn it into a plan at a
 * chosen level, restart the scene and register the plan, so the loaded run can be recognised by
 * its level id and plasma.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Runs begun from the title: a new run from the difficulty screen, a saved run continued, the
/// tutorial after the prologue, and the battleground.
/// </summary>
public class RunTests
{
    [Fact]
    public void StartButton_GeneratesTheRunAndOpensItsFirstActOnTheCampLevel()
    {
        Designer.RunDesign design = Designer.NewRunScene();

        Run run = Designer.StartNewRun(design);

        Assert.Equal(GamePhase.gamePlay, Game.instance.GamePhase);
        Assert.Equal(RunPhase.levelSelection, run.RunPhase);
        Assert.Same(design.Difficulty, run.DifficultyConfiguration);
        Assert.Equal(1, design.Cycle.RunsStarted);
        Assert.Equal(new[] { design.Character1, design.Character2 }, run.playerSquad.PlayerCharacters().Select(c => c.PlayerCharacterConfiguration));
        Act act = run.worldManager.Acts.Single();
        Assert.Same(act, run.worldManager.CurrentAct);
        Assert.Equal(UnlockStatus.unlocked, act.lockConfig.UnlockStatus);
        Assert.Equal(new[] { "chapter-one:1", "chapter-two:2" }, act.Chapters.Select(c => c.Code + ":" + c.ID));
        ChapterLayoutController first = act.Chapters[0].layoutController, second = act.Chapters[1].layoutController;
        // The run opens on the first chapter's camp level, already complete; it leads to the main
        // track's first level, and that chapter's last level leads to the second chapter's camp,
        // chaining the chapters.
        Assert.Same(first.comingFromCamp, run.worldManager.CurrentLevel);
        Assert.Equal(LevelCompletionStatus.complete, first.comingFromCamp.Completion);
        Assert.Equal(new[] { first.mainTrack.Levels[0] }, first.comingFromCamp.NextLevels);
        Assert.Equal(new[] { second.comingFromCamp }, first.LastLevel.NextLevels);
        // Starting the run leaves a save game behind.
        Assert.True(BasicManager<SavegameManager>.instance.HasSaveGame);
    }

    [Fact]
    public void StartButton_AnActChapterNoChapterSpawnsAs_IsLeftOut_AndTheRunBegins()
    {
        Designer.RunDesign design = Designer.NewRunScene();
        design.RunPrefab.GetComponentInChildren<Act>(true).chaptersPerAct = 3; // no chapter spawns as chapter 3

        Run run = null;
        // The log is captured so an exception thrown while laying out the act fails the test
        // rather than passing unseen.
        string log = Designer.Logged(() => run = Designer.StartNewRun(design));

        Assert.DoesNotContain("Exception", log);
        Assert.Equal(RunPhase.levelSelection, run.RunPhase);
        Act act = run.worldManager.Acts.Single();
        // Only the two chapters that spawn remain, linked as in the two-chapter act.
        Assert.Equal(new[] { "chapter-one:1", "chapter-two:2" }, act.Chapters.Select(c => c.Code + ":" + c.ID));
        ChapterLayoutController first = act.Chapters[0].layoutController;
        Assert.Equal(new[] { first.mainTrack.Levels[0] }, first.comingFromCamp.NextLevels);
        Assert.Equal(new[] { act.Chapters[1].layoutController.comingFromCamp }, first.LastLevel.NextLevels);
    }

    [Fact]
    public void ContinueButton_LoadsTheSavedRunWithItsLevelPlasmaAndDifficulty()
    {
        Run saved = Designer.StartNewRun(Designer.NewRunScene());
        saved.economy.Plasma = 7;
        // Saved with plasma 7 before the restart, so the value asserted below can only come from
        // loading it.
        BasicManager<SavegameManager>.instance.SaveRun();

        Designer.RunDesign design = Designer.RestartRunScene();
        Assert.True(BasicManager<SavegameManager>.instance.HasSaveGame);
        // The title's continue button is a private field, fetched by name and clicked through its
        // onClick event.
        Designer.Get<Button>(Object.FindObjectOfType<TitleScreenRightMenu>(), "_continueGameButton").onClick.Invoke();
        // Waits for both the save manager to finish loading and the loading screen to close before
        // the run is inspected.
        Designer.StepUntil(() => !BasicManager<SavegameManager>.instance.IsLoading && !Designer.LoadingScreenShown());

        Run run = BasicManager<RunManager>.instance.currentRun;
        Assert.Equal(GamePhase.gamePlay, Game.instance.GamePhase);
        Assert.Equal(RunPhase.levelSelection, run.RunPhase);
        Assert.Same(run.worldManager.CurrentLevel, run.worldManager.CurrentAct.Chapters[0].layoutController.comingFromCamp);
        Assert.Equal(7, run.economy.Plasma);
        // The difficulty matched is the restarted scene's object.
        Assert.Same(design.Difficulty, run.DifficultyConfiguration);
        Assert.IsType<LevelContentCampVisit>(run.worldManager.CurrentAct.Chapters[0].layoutController.LastLevel.Content);
    }

    [Fact]
    public void PrologueEnd_StartsTheTutorialRunFromItsResourceAndEntersItsLevel_OnceThoughTheEndStateFollowsACancel()
    {
        // A plan taken from a started run at level 0.1.M.0 becomes the tutorial resource once the
        // scene restarts.
        TextAsset tutorial = Designer.RunPlan(Designer.StartNewRun(Designer.NewRunScene()), "0.1.M.0");
        Designer.RestartRunScene();
        Resources.Add("tutorial", tutorial);
        // The prologue as its scene holds it, left asleep (its Start closes the title landscape);
        // a cancel starts End on the game, and a click while it runs brings the animator to its end state.
        var prologue = new GameObject("prologue");
        prologue.SetActive(false);
        Animator animator = prologue.AddComponent<Animator>();

        // End and the animator's end state are both triggered, as a cancel followed by a click
        // would be; the assertions below require a single run to result.
        Game.instance.StartCoroutine(prologue.AddComponent<Prologue>().End());
        ScriptableObject.CreateInstance<PrologueEnded>().OnStateEnter(animator, default, 0);
        Designer.StepUntil(() => BasicManager<RunManager>.instance.currentRun?.RunPhase == RunPhase.happening);

        Designer.Step(5);
        Run run = Assert.Single(Object.FindObjectsOfType<Run>());
        Assert.Same(BasicManager<RunManager>.instance.currentRun, run);
        // The tutorial manager sits on the run object as the shared instance, and the tutorial is
        // recorded as played.
        Assert.True(BasicManager<TutorialManager>.IsInstanceValid);
        Assert.Same(run.GetComponent<TutorialManager>(), BasicManager<TutorialManager>.instance);
        Assert.True(BasicManager<ProgressionManager>.instance.HasPlayedTutorial);
        Assert.Equal(GamePhase.gamePlay, Game.instance.GamePhase);
        Assert.Equal("0.1.M.0", run.worldManager.CurrentLevel.GetUniqueLevelId().ToString());
        Assert.IsType<LevelSequenceHappening>(run.worldManager.CurrentLevel.levelSequence);
    }

    [Fact]
    public void NewBattleground_StartsTheBattlegroundRunFromItsResourceWithItsPlasma()
    {
        Run planned = Designer.StartNewRun(Designer.NewRunScene());
        planned.economy.Plasma = 9;
        // The plan is taken with plasma 9, so the battleground run's plasma shows it came from
        // this resource.
        TextAsset battleground = Designer.RunPlan(planned, "0.2.M.1");
        Designer.RestartRunScene();
        Resources.Add("battleground", battleground);

        // As the title's battleground button, wired in the scene, starts it.
        BasicManager<RunManager>.instance.StartCoroutine(BasicManager<RunManager>.instance.NewBattleground());
        Designer.StepUntil(() => BasicManager<RunManager>.instance.currentRun?.RunPhase == RunPhase.happening);

        Run run = BasicManager<RunManager>.instance.currentRun;
        Assert.Equal(GamePhase.gamePlay, Game.instance.GamePhase);
        Assert.Equal("0.2.M.1", run.worldManager.CurrentLevel.GetUniqueLevelId().ToString());
        Assert.IsType<LevelSequenceHappening>(run.worldManager.CurrentLevel.levelSequence);
        Assert.Equal(9, run.economy.Plasma);
    }
}
