/*
 * Runs the whole program through ProgramHost.Main with the console redirected. Two typed lines and
 * then end of input are fed in. The test expects the title phase, a print, an unknown-command
 * error, a quit request, and stored stats that carry a kill count added on the first frame.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class HostTests
{
    [Fact]
    public void Main_ReachesTitleAnswersTypedCommandsAndQuitsAtEndOfInputStoringTheStats()
    {
        // Each run gets a new temporary data folder, so stats stored by earlier runs cannot change
        // the count read back.
        Environment.SetEnvironmentVariable("PROGRAM_DATA_PATH", Path.Combine(Path.GetTempPath(), "program-host-test-" + Guid.NewGuid()));
        TextReader oldIn = Console.In;
        TextWriter oldOut = Console.Out;
        var output = new StringWriter();
        System.Action killOnFirstFrame = null;
        // The handler unsubscribes itself, so the kill count grows by 2 exactly once, on the first
        // frame.
        killOnFirstFrame = () =>
        {
            EngineLoop.BeforeUpdate -= killOnFirstFrame;
            BasicManager<StatsManager>.instance.EnemiesKilled.Increment(2);
        };
        EngineLoop.BeforeUpdate += killOnFirstFrame;
        try
        {
            // After these two lines the reader reports end of input, and Main is expected to quit
            // then.
            Console.SetIn(new StringReader("print hello\nfoo\n"));
            Console.SetOut(output);
            ProgramHost.Main();
        }
        finally
        {
            // The console streams are restored even if Main throws, so later tests write to the
            // real console.
            Console.SetIn(oldIn);
            Console.SetOut(oldOut);
        }

        Assert.Equal(GamePhase.title, Game.instance.GamePhase);
        Assert.True(Application.QuitRequested);
        string[] lines = output.ToString().Split('\n', StringSplitOptions.TrimEntries);
        Assert.Contains("Game phase: title", lines);
        Assert.Contains("hello", lines);
        Assert.Contains("Error: Unknown command \"foo\"", lines);
        DataObjectStats stored = null;
        // The storage hands the loaded stats to this callback, which is how the stored kill count
        // is read back.
        new FileStatsStorage(Path.Combine(BasicManager<ScopeManager>.instance.PersistentDataPath, "stats_run.data"), s => stored = s);
        Assert.Equal(2, stored.EnemiesKilled);
    }
}
