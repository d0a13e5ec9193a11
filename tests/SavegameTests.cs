/*
 * Checks the save cycle of SavegameManager against a run assembled by hand from components. The
 * run is saved and read back with LoadRunData, then removed, then saved again while flagged as
 * unsaveable. The data path variable is pointed at a fresh temporary folder before the host is set
 * up. The run is installed as the run manager's current run, and the finally block clears it and
 * destroys its object so it does not outlive the test.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class SavegameTests
{
    [Fact]
    public void SaveRun_WritesTheRunForLoadRunData_UnlessItCannotBeSaved_AndRemoveSaveGameDeletesIt()
    {
        Environment.SetEnvironmentVariable("PROGRAM_DATA_PATH", Path.Combine(Path.GetTempPath(), "program-savegame-test-" + Guid.NewGuid()));
        SavegameManager savegame = ProgramHost.Setup().GetComponent<SavegameManager>();
        Run run = NewRun();
        BasicManager<RunManager>.instance.currentRun = run;
        try
        {
            run.economy.Plasma = 12;
            run.timer.timeInSeconds = 90f;
            run.RunHandicap.BattleRatingHandicap = 2;
            savegame.SaveRun();
            DataObjectRun saved = savegame.LoadRunData();

            Assert.True(savegame.HasSaveGame);
            Assert.Equal(12, saved.economy.Plasma);
            Assert.Equal(90f, saved.timeInSeconds);
            Assert.Equal(2, saved.Handicap.BattleRatingHandicap);
            // The level ID is built from NewRun's act 1, chapter 2 and level 3.
            Assert.Equal("1.2.C.3", saved.world.currentLevelID);
            // The character code is the name that NewRun gives Character1.
            Assert.Equal("first", saved.RunScoreData.Character1Code);

            savegame.RemoveSaveGame();
            Assert.False(savegame.HasSaveGame);
            Assert.Null(savegame.LoadRunData());

            // With cannotBeSaved set, SaveRun writes nothing, so the file removed above stays
            // absent.
            run.cannotBeSaved = true;
            savegame.SaveRun();
            Assert.False(savegame.HasSaveGame);
            Assert.Null(savegame.LoadRunData());
        }
        finally
        {
            BasicManager<RunManager>.instance.currentRun = null;
            UnityEngine.Object.DestroyImmediate(run.gameObject);
        }
    }

    /// <summary>A run as its prefab holds it, standing on level 3 of chapter 2 of act 1.</summary>
    private static Run NewRun()
    {
        var go = new GameObject("Run");
        Run run = go.AddComponent<Run>();
        run.playerSquad = go.AddComponent<PlayerSquad>();
        run.economy = go.AddComponent<EconomyManager>();
        run.timer = go.AddComponent<RunTimer>();
        run.backpack = go.AddComponent<Backpack>();
        // Backpack keeps its rack in a private field, so it is set by reflection, as the prefab
        // would hold it.
        typeof(Backpack).GetField("_moduleRack", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(run.backpack, go.AddComponent<ModuleRack>());
        run.worldManager = go.AddComponent<WorldManager>();
        Level level = go.AddComponent<Level>();
        level.ID = 3;
        level.Chapter = go.AddComponent<Chapter>();
        level.Chapter.ID = 2;
        level.Chapter.Act = go.AddComponent<Act>();
        level.Chapter.Act.ID = 1;
        run.worldManager.CurrentLevel = level;
        // Both characters are set, but only the first gets a name and is checked.
        run.ScoreData = new RunScoreData { Character1 = ScriptableObject.CreateInstance<PlayerCharacterConfiguration>(), Character2 = ScriptableObject.CreateInstance<PlayerCharacterConfiguration>() };
        run.ScoreData.Character1.name = "first";
        return run;
    }
}
