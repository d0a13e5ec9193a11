using System.Linq;
using UnityEngine;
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
        Assert.Same(first.comingFromCamp, run.worldManager.CurrentLevel);
        Assert.Equal(LevelCompletionStatus.complete, first.comingFromCamp.Completion);
        Assert.Equal(new[] { first.mainTrack.Levels[0] }, first.comingFromCamp.NextLevels);
        Assert.Equal(new[] { first.LastLevel }, first.mainTrack.Levels.Last().NextLevels);
        Assert.IsType<LevelContentCampVisit>(first.LastLevel.Content);
        Assert.Equal(new[] { second.comingFromCamp }, first.LastLevel.NextLevels);
        Assert.True(BasicManager<SavegameManager>.instance.HasSaveGame);
    }
}
