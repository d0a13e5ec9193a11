/*
 * Designs a run of two happening levels, a campfire and an end of run. It has an unlock table per
 * character, a global table, and two cycles, the first of which carries a third character. The run
 * is played by clicking each level and its exit. The unlock screen is then stepped until it can be
 * exited, and the score, unlock points, cycle, unlock and win count are checked. The same designer
 * builds a next session, which must show the saved progression.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// After a won run the unlock screen counts the run's score down into module unlock progress and the
/// current cycle; the progression it saves is read back by the next session.
/// </summary>
public class UnlockScreenTests
{
    [Fact]
    public void WonRun_CountdownsAddModuleUnlockPoints_CompleteTheCycleAndUnlockItsCharacter_ProgressionLoadsBack()
    {
        ModuleConfiguration moduleA = Module("module-a"), moduleB = Module("module-b"), moduleC = Module("module-c"), moduleGlobal = Module("module-global");
        var third = ScriptableObject.CreateInstance<PlayerCharacterConfiguration>();
        third.name = "character-three";
        third.ModuleUnlockTable = Designer.ModuleUnlockTable((moduleC, 1f));
        Designer.RunDesign design = null;
        GameCycleData[] cycles = null;
        // Kept in a variable so NextSession can rebuild the same scene. Each call reassigns design
        // and cycles, so afterwards they refer to the latest call's objects.
        System.Action<GameObject> designer = root =>
        {
            design = Designer.RunContent(root, typeof(LevelContentHappening), typeof(LevelContentHappening));
            Designer.HappeningPrefab<HappeningSpecificityEpilogue>(root, "happening-campfire");
            Designer.LevelContent<LevelContentHappening>(root, 0, 0).code = "happening-campfire";
            Designer.EndOfRunPrefab(root);
            Designer.LevelContent<LevelContentHappening>(root, 0, 1).code = "happening-endofrun";
            design.Character1.ModuleUnlockTable = Designer.ModuleUnlockTable((moduleA, 1f));
            design.Character2.ModuleUnlockTable = Designer.ModuleUnlockTable((moduleB, 1f));
            // Only the first cycle names the third character, so completing that cycle is what
            // unlocks it.
            cycles = new[] { Designer.Cycle(third, 0.03f, design.Character1, design.Character2), Designer.Cycle(null, 10f, design.Character1, design.Character2, third) };
            Designer.Progression(root, cycles, new[] { design.Character1, design.Character2, third }, (moduleGlobal, 1f));
            Designer.CharacterSelection(root, third);
            Designer.UnlockScreen(root);
        };
        Designer.NewScene(designer);
        Run run = Designer.StartNewRun(design);
        ProgressionManager progression = BasicManager<ProgressionManager>.instance;
        Level campfire = run.worldManager.CurrentChapter.layoutController.mainTrack.Levels[0], end = run.worldManager.CurrentChapter.layoutController.mainTrack.Levels[1];
        campfire.Click();
        Designer.Step(5);
        run.GetComponentInChildren<UIButtonSpecificityHappeningExit>().Click();
        Designer.StepUntil(() => campfire.IsComplete());
        end.Click();
        Designer.Step(5);
        // Reaching the end level puts the game in afterRun, but the third character stays locked
        // until the unlock screen has run.
        Assert.Equal(GamePhase.afterRun, Game.instance.GamePhase);
        Assert.True(third.IsLocked());

        run.GetComponentInChildren<UIButtonSpecificityHappeningExit>().Click();
        UnlockScreen screen = BasicManager<ScreenManager>.instance.unlockScreen;
        Designer.StepUntil(() => screen.CanBeExited);

        Assert.Equal(2, run.ScoreData.ScorePoints); // both happening levels completed
        // Each table has a single entry, so index 0 is its only module; the score of 2 arrives as
        // 2 points on each character's table and on the global one.
        Assert.Equal(2, design.Character1.ModuleUnlockController.ModuleUnlockData[0].CurrentUnlockPoints);
        Assert.Equal(2, design.Character2.ModuleUnlockController.ModuleUnlockData[0].CurrentUnlockPoints);
        Assert.Equal(2, progression.GlobalModuleUnlockController.ModuleUnlockData[0].CurrentUnlockPoints);
        Assert.True(progression.Cycles[0].IsComplete);
        Assert.Same(third, run.ScoreData.CharacterUnlockedThisRun);
        Assert.False(third.IsLocked());
        Assert.Equal(1, progression.TotalRunsWon);

        // NextSession reruns the designer, so design now holds the objects made in that call, and
        // their points must come from the saved progression.
        progression = Designer.NextSession(designer).GetComponent<ProgressionManager>();
        Assert.Equal(2, design.Character1.ModuleUnlockController.ModuleUnlockData[0].CurrentUnlockPoints);
        Assert.Equal(2, design.Character2.ModuleUnlockController.ModuleUnlockData[0].CurrentUnlockPoints);
        Assert.Equal(2, progression.GlobalModuleUnlockController.ModuleUnlockData[0].CurrentUnlockPoints);
        // With the first cycle complete, the loaded progression resumes at the second.
        Assert.Same(progression.Cycles[1], progression.CurrentCycle);
        // third was made outside the designer, so the same object is passed into the new session.
        Assert.False(third.IsLocked());
        Assert.Equal(1, progression.TotalRunsWon);
    }

    private static ModuleConfiguration Module(string name)
    {
        var config = ScriptableObject.CreateInstance<ModuleConfiguration>();
        config.name = name;
        return config;
    }
}
