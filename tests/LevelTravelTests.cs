using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Travel on the level screen: a click enters a level that comes next, the level completes when its
/// content is left, the chapter's camp leads into the next chapter, and a level not yet reachable
/// ignores the click.
/// </summary>
public class LevelTravelTests
{
    [Fact]
    public void Click_EntersNextLevelsAlongTheTrackAndThroughTheCampIntoTheNextChapter()
    {
        Run run = Designer.StartNewRun(Designer.NewRunScene(typeof(LevelContentHappening), typeof(LevelContentHappening)));
        WorldManager world = run.worldManager;
        ChapterLayoutController first = world.Acts[0].Chapters[0].layoutController, second = world.Acts[0].Chapters[1].layoutController;
        Level camp = world.CurrentLevel, level0 = first.mainTrack.Levels[0], level1 = first.mainTrack.Levels[1];

        level1.Click();
        Designer.Step(5);
        Assert.Same(camp, world.CurrentLevel);
        Assert.Equal(LevelCompletionStatus.notStarted, level1.Completion);
        Assert.Equal("error-levelnotviable", BasicManager<MessagingManager>.instance.Messages.Single().Code);

        foreach (Level level in new[] { level0, level1 })
        {
            level.Click();
            Designer.StepUntil(() => run.RunPhase == RunPhase.happening);
            Assert.Same(level, world.CurrentLevel);
            Assert.Equal(LevelCompletionStatus.loading, level.Completion);
            // The happening's exit button.
            ((LevelSequenceHappening)level.levelSequence).Happening.Exit();
            Designer.StepUntil(level.IsComplete);
            Assert.Equal(RunPhase.levelSelection, run.RunPhase);
        }

        first.LastLevel.Click();
        Designer.StepUntil(() => run.RunPhase == RunPhase.camp);
        Assert.Same(first.LastLevel, world.CurrentLevel);
        Assert.True(world.Acts[0].Chapters[0].IsComplete);
        // The camp screen's button to go on.
        BasicManager<ScreenManager>.instance.campScreen.Exit();
        Designer.StepUntil(() => second.comingFromCamp.IsComplete());
        Assert.True(first.LastLevel.IsComplete());
        Assert.Same(second.comingFromCamp, world.CurrentLevel);

        second.mainTrack.Levels[0].Click();
        Designer.StepUntil(() => run.RunPhase == RunPhase.happening);
        Assert.Same(second.mainTrack.Levels[0], world.CurrentLevel);
    }
}
