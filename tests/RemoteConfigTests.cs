/*
 * Points the program's data path at a fresh temporary folder that holds a remote-config.json
 * overriding one chapter, registers two chapter assets as resources, and steps the engine three
 * frames before reading the chapter factory's data. The remote entry carries a mainTrack and the
 * resource chapters carry none, so a non-null track on the named chapter shows its data was
 * replaced.
 */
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
        // Set before ProgramHost.Setup, so the folder is in place when the host starts.
        Environment.SetEnvironmentVariable("PROGRAM_DATA_PATH", dataPath);
        Directory.CreateDirectory(dataPath);
        File.WriteAllText(Path.Combine(dataPath, "remote-config.json"),
            "{ \"chapter-sewers\": { \"code\": \"chapter-sewers\", \"mainTrack\": { \"code\": \"remote-track\" } } }");
        GameObject root = ProgramHost.Setup(main =>
        {
            Resources.Add("chapters/sewers", Chapter("chapter-sewers"));
            Resources.Add("chapters/caves", Chapter("chapter-caves"));
        });
        ChapterFactory factory = root.GetComponent<ChapterFactory>();
        // The assertions run only after three frames, so the remote answer is expected to have
        // been applied by then.
        for (int i = 0; i < 3; i++)
        {
            EngineLoop.Step(ProgramHost.FrameTime);
        }

        Assert.Equal(2, factory.ChapterData.Count);
        Assert.Equal("remote-track", factory.ChapterData.Find(chapter => chapter.code == "chapter-sewers").mainTrack.code);
        // The caves chapter is not named in the file, so it keeps its resource data, and Chapter
        // sets no mainTrack.
        Assert.Null(factory.ChapterData.Find(chapter => chapter.code == "chapter-caves").mainTrack);
    }

    private static ChapterConfig Chapter(string code)
    {
        ChapterConfig config = ScriptableObject.CreateInstance<ChapterConfig>();
        config.code = code;
        return config;
    }
}
