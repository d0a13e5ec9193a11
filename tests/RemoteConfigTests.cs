using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The remote configuration's answer at start replaces the data of the chapters it names.
/// </summary>
public class RemoteConfigTests
{
    [Fact]
    public void RemoteAnswer_ReplacesTheDataOfTheChapterItNames()
    {
        string dataPath = Path.Combine(Path.GetTempPath(), "program-remote-config-test-" + Guid.NewGuid());
        Environment.SetEnvironmentVariable("PROGRAM_DATA_PATH", dataPath);
        Directory.CreateDirectory(dataPath);
        File.WriteAllText(Path.Combine(dataPath, "remote-config.json"),
            "{ \"chapter-sewers\": { \"code\": \"chapter-sewers\", \"mainTrack\": { \"code\": \"remote-track\" } } }");
        GameObject root = ProgramHost.Setup();
        ChapterFactory factory = root.GetComponent<ChapterFactory>();
        // As the factory reads it from its chapter configuration at start.
        DataObjectChapter local = new DataObjectChapter { code = "chapter-sewers", mainTrack = new DataObjectChapterTrack { code = "local-track" } };
        DataObjectChapter other = new DataObjectChapter { code = "chapter-caves" };
        factory.ChapterData.Add(local);
        factory.ChapterData.Add(other);

        EngineLoop.Step(ProgramHost.FrameTime);

        Assert.Equal(2, factory.ChapterData.Count);
        Assert.Same(other, factory.ChapterData[0]);
        Assert.Equal("chapter-sewers", factory.ChapterData[1].code);
        Assert.Equal("remote-track", factory.ChapterData[1].mainTrack.code);
    }
}
