/*
 * Three tests drive the settings screen through Designer: changing its controls after opening it,
 * clearing data on the title, and quitting a run. Each one builds a new scene and fetches the
 * settings controls. Each then gives the bound toggle action a value of 1 and steps one frame to
 * open the screen before using it.
 */
using System.IO;
using FMODUnity;
using UnityEngine;
using Xunit;

public class SettingsTests
{
    [Fact]
    public void ToggleAction_OpensSettings_WhoseSlidersAndColourBlindToggleApplyAndStoreTheirValues()
    {
        Designer.NewScene();
        var settings = Designer.SettingsControls();
        int colourBlindChanges = 0;
        // The counter records ColorBlindModeChanged events. Expecting exactly one shows that
        // setting isOn once raises the event once.
        BasicManager<AccessibilityManager>.instance.ColorBlindModeChanged += () => colourBlindChanges++;

        Designer.Bind(ScreenManager.instance, "_toggleSettingsInputAction").Give(1f);
        Designer.Step();
        settings.music.value = 4f;
        settings.speed.value = 2f;
        settings.colourBlind.isOn = true;

        Assert.True(ScreenManager.instance.settingsScreen.enabled);
        RuntimeManager.GetBus("bus:/Music").getVolume(out float volume);
        // A music slider value of 4 is applied to the bus and stored as 0.4, one tenth.
        Assert.Equal(0.4f, volume);
        Assert.Equal(0.4f, PlayerPrefs.GetFloat("MusicVolume"));
        // A speed slider value of 2 gives a time scale of 1.8, while the raw value 2 is what gets
        // stored.
        Assert.Equal(1.8f, Time.timeScale);
        Assert.Equal(2, PlayerPrefs.GetInt(GameSpeedSlider.GameSpeedPlayerPrefsKey));
        Assert.True(BasicManager<AccessibilityManager>.instance.IsColorBlindModeEnabled);
        Assert.Equal(1, colourBlindChanges);
    }

    [Fact]
    public void ClearData_OnTheTitle_RemovesTheSaveGameAndTheProgression()
    {
        GameCycle cycle = Designer.NewRunScene().Cycle;
        var settings = Designer.SettingsControls();
        ProgressionManager progression = BasicManager<ProgressionManager>.instance;
        cycle.CurrentScore = 34;
        progression.TotalRunsWon = 3;
        // Save runs before HasPlayedTutorial is set, so that flag is changed only in memory.
        // Clearing must reset it anyway.
        progression.Save();
        progression.HasPlayedTutorial = true;
        string saveGame = Path.Combine(ScopeManager.instance.PersistentDataPath, "run.sav");
        // An empty file at the save game's path, which clearing data must delete.
        File.WriteAllText(saveGame, "");
        Designer.Bind(ScreenManager.instance, "_toggleSettingsInputAction").Give(1f);
        Designer.Step();

        Designer.Click(settings.clearData);

        Assert.False(File.Exists(saveGame));
        Assert.False(BasicManager<SavegameManager>.instance.HasSaveGame);
        Assert.False(File.Exists(Path.Combine(ScopeManager.instance.PersistentDataPath, "progression.sav")));
        Assert.Equal(0, progression.TotalRunsWon);
        Assert.Equal(0, cycle.CurrentScore);
        Assert.False(progression.HasPlayedTutorial);
    }

    [Fact]
    public void QuitRun_DuringARun_EndsItAndReturnsToTheTitle()
    {
        Designer.RunDesign design = Designer.NewRunScene();
        var settings = Designer.SettingsControls();
        Designer.TitleLandscapeScene();
        Run run = Designer.StartNewRun(design);
        int ended = 0;
        BasicManager<RunManager>.instance.runEnded.AddListener(() => ended++);
        Designer.Bind(ScreenManager.instance, "_toggleSettingsInputAction").Give(1f);
        Designer.Step();

        Designer.Click(settings.quitRun);
        // Quitting is not immediate, so stepping continues until the game reaches the title phase.
        Designer.StepUntil(() => Game.instance.GamePhase == GamePhase.title);

        Assert.Equal(1, ended);
        // run == null uses Unity's equality, which is true once the run's object has been
        // destroyed.
        Assert.True(run == null);
        Assert.True(ScreenManager.instance.titleScreenRight.enabled);
    }
}
