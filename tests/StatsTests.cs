/*
 * Increments the EnemiesKilled stat by three during a run and checks three places. These are the
 * run tracking phase, the stats_run.data file written when the run phase changes and read back
 * through FileStatsStorage, and the Steam stat. The Steam value is compared against its value
 * before the increment, so earlier totals do not matter.
 */
using System;
using System.IO;
using Steamworks;
using UnityEngine;
using Xunit;

public class StatsTests
{
    [Fact]
    public void Increment_CountsForRunAndSteamTotal_AndARunPhaseChangeWritesTheRunFileThatIsReadBack()
    {
        Environment.SetEnvironmentVariable("PROGRAM_DATA_PATH", Path.Combine(Path.GetTempPath(), "program-stats-test-" + Guid.NewGuid()));
        StatsManager stats = ProgramHost.Setup().GetComponent<StatsManager>();
        EngineLoop.Step(ProgramHost.FrameTime);
        SteamUserStats.GetStat("EnemiesKilled", out int steamBefore);
        Run run = new GameObject("Run").AddComponent<Run>();
        BasicManager<RunManager>.instance.currentRun = run;
        try
        {
            stats.EnemiesKilled.Increment(3);
            // Changing the run phase is what writes the run file read below.
            run.RunPhase = RunPhase.levelSelection;

            DataObjectStats stored = null;
            // stored is read straight after the constructor, so the callback is expected to have
            // run by then.
            new FileStatsStorage(Path.Combine(BasicManager<ScopeManager>.instance.PersistentDataPath, "stats_run.data"), s => stored = s);
            SteamUserStats.GetStat("EnemiesKilled", out int steamAfter);
            Assert.Equal(3, stats.GetStatsForTrackingPhase(StatsManager.TrackingPhase.Run).EnemiesKilled);
            Assert.Equal(3, stored.EnemiesKilled);
            Assert.Equal(steamBefore + 3, steamAfter);
        }
        finally
        {
            BasicManager<RunManager>.instance.currentRun = null;
            UnityEngine.Object.DestroyImmediate(run.gameObject);
        }
    }
}
