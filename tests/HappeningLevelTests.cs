/*
 * Builds runs whose levels hold happening content and plays them through. A generated code is
 * realized from its prefab, and its exit button completes the level and returns the run to level
 * selection. A code with no prefab leaves the level current but spawns nothing. The end-of-demo
 * happening ends the run, drops the save and, once clicked, returns the game to the title.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Happening levels: a happening picked from the "Happenings" data, realized from its prefab and left
/// through its exit button, which completes the level; a code no prefab has; the end of the demo.
/// </summary>
public class HappeningLevelTests
{
    [Fact]
    public void GeneratedHappening_IsRealizedAndItsExitCompletesTheLevel_UnknownCodeCreatesNothing()
    {
        Designer.RunDesign design = null;
        Designer.NewScene(root =>
        {
            // Two happening levels are made; the second is given a code that no prefab carries.
            design = Designer.RunContent(root, typeof(LevelContentHappening), typeof(LevelContentHappening));
            Designer.HappeningData("happening-campfire", (1, 1f), (2, 1f));
            Designer.HappeningPrefab<HappeningSpecificityEpilogue>(root, "happening-campfire");
            Designer.LevelContent<LevelContentHappening>(root, 0, 1).code = "happening-unknown";
        });
        Run run = Designer.StartNewRun(design);
        Level level = run.worldManager.CurrentChapter.layoutController.mainTrack.Levels[0];
        // Generation rewrites the first level's code from the Happenings data, where the campfire
        // entry registered above is expected to be picked.
        new HappeningGenerationOperation(level.Chapter, (LevelContentHappening)level.Content).Perform();
        Assert.Equal("happening-campfire", level.Content.code);

        level.Click();
        // Several frames give the level sequence time to realize the happening before it is looked
        // up.
        Designer.Step(5);
        Happening happening = run.GetComponentInChildren<Happening>();
        Assert.Equal("happening-campfire", happening.Code);
        Assert.Equal(RunPhase.happening, run.RunPhase);
        happening.GetComponentInChildren<UIButtonSpecificityHappeningExit>().Click();
        Designer.StepUntil(() => level.IsComplete());
        Assert.True(level.IsComplete());
        // Unity's overloaded == reports a destroyed component as null, so this shows the happening
        // was destroyed after the exit.
        Assert.True(happening == null);
        Assert.Equal(RunPhase.levelSelection, run.RunPhase);

        // With no prefab for its code, entering this level makes it current but attaches no
        // sequence and spawns no happening, and the run stays in level selection.
        Level unknown = run.worldManager.CurrentChapter.layoutController.mainTrack.Levels[1];
        unknown.Click();
        Designer.Step(5);
        Assert.Same(unknown, run.worldManager.CurrentLevel);
        Assert.Null(run.GetComponentInChildren<Happening>());
        Assert.Null(unknown.levelSequence);
        Assert.Equal(RunPhase.levelSelection, run.RunPhase);
    }

    [Fact]
    public void EndOfDemo_ClickDestroysTheRunAndReturnsToTheTitle()
    {
        Designer.RunDesign design = null;
        Designer.NewScene(root =>
        {
            design = Designer.RunContent(root, typeof(LevelContentHappening));
            Designer.HappeningPrefab<HappeningSpecificityEndOfDemo>(root, "happening-endofdemo");
            Designer.LevelContent<LevelContentHappening>(root, 0, 0).code = "happening-endofdemo";
        });
        Run run = Designer.StartNewRun(design);
        run.worldManager.CurrentChapter.layoutController.mainTrack.Levels[0].Click();
        Designer.Step(5);
        // Entering the end-of-demo happening is enough to move the game past the run and remove
        // the save, before any click.
        Assert.Equal(GamePhase.afterRun, Game.instance.GamePhase);
        Assert.False(BasicManager<SavegameManager>.instance.HasSaveGame);

        run.GetComponentInChildren<Happening>().Click();
        Designer.StepUntil(() => Game.instance.GamePhase == GamePhase.title);

        Assert.Equal(GamePhase.title, Game.instance.GamePhase);
        Assert.Null(BasicManager<RunManager>.instance.currentRun);
        // The destroyed run reads as null only after one more frame.
        Designer.Step();
        Assert.True(run == null);
    }
}
