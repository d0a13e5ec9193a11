/*
 * Sets two progression values, saves them, zeroes them and loads them again from a fresh temporary
 * data folder. The test passes only if the file round trip restores 3 runs won and 1.5 hours.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ProgressionTests
{
    [Fact]
    public void SaveThenTryToLoad_RestoresProgressionFromTheBinaryFile()
    {
        Environment.SetEnvironmentVariable("PROGRAM_DATA_PATH", Path.Combine(Path.GetTempPath(), "program-progression-test-" + Guid.NewGuid()));
        GameObject root = ProgramHost.Setup();
        ProgressionManager progression = root.GetComponent<ProgressionManager>();
        progression.TotalRunsWon = 3;
        progression.TotalPlayTimeInHours = 1.5f;

        progression.Save();
        // The values are zeroed before loading, so they can only match again if they are read back
        // from the file.
        progression.TotalRunsWon = 0;
        progression.TotalPlayTimeInHours = 0f;
        progression.TryToLoad();

        Assert.Equal(3, progression.TotalRunsWon);
        Assert.Equal(1.5f, progression.TotalPlayTimeInHours);
    }
}
