using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The shared test helper: plays the designer's part. It starts the main scene through the host and builds
/// the designer's objects (prefabs, configurations, scene controls) in code, with their serialized fields
/// set as the inspector would, holding them under Resources paths where the game loads them.
/// </summary>
public static class Designer
{
    // ---- scene ----

    /// <summary>
    /// A fresh data folder, the main scene from the host, and its first frame. The designer's part,
    /// when given, is played on the main root before it wakes (see ProgramHost.Setup).
    /// </summary>
    public static GameObject NewScene(System.Action<GameObject> designer = null)
    {
        Environment.SetEnvironmentVariable("PROGRAM_DATA_PATH", Path.Combine(Path.GetTempPath(), "program-test-" + Guid.NewGuid()));
        GameObject root = ProgramHost.Setup(designer);
        Step();
        return root;
    }

    /// <summary>Steps the engine loop the given number of frames.</summary>
    public static void Step(int frames = 1)
    {
        for (int i = 0; i < frames; i++)
        {
            EngineLoop.Step(ProgramHost.FrameTime);
        }
    }

    // ---- runs, levels and chapters ----

    // ---- battles: characters, enemies, abilities ----

    // ---- racks, modules and loot ----

    // ---- store, camp, happenings and unlocks ----

    // ---- settings, console, services and screens ----
}
