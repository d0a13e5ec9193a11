/*
 * Builds a module station happening by hand and checks its exit rule. The station, rack, socket
 * and sequence are linked through reflection as a prefab would link them. A module in the socket
 * blocks exiting, and an empty socket allows it. Exiting clears CurrentlyActive, finishes the
 * sequence and destroys the object on the next frame.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// A module station happening may be left only once its rack is empty; leaving finishes its sequence.
/// </summary>
public class HappeningTests
{
    /// <summary>
    /// Private instance fields that the test sets by reflection to link the components.
    /// </summary>
    private const BindingFlags Field = BindingFlags.NonPublic | BindingFlags.Instance;

    [Fact]
    public void ModuleStation_CannotBeExitedWhileAModuleRemains_ExitFinishesTheSequenceAndDestroysIt()
    {
        GameObject go = new GameObject("happening");
        // The object is deactivated before components are added, so Unity runs none of their
        // lifecycle callbacks while the test links them.
        go.SetActive(false);
        Happening happening = go.AddComponent<Happening>();
        var station = go.AddComponent<HappeningSpecificityModuleDurabilityEnhancer>();
        station.happening = happening;
        happening.specificity = station;
        ModuleRack rack = go.AddComponent<ModuleRack>();
        typeof(HappeningSpecificityModuleStation).GetField("_moduleRack", Field).SetValue(station, rack);
        SocketModule socket = go.AddComponent<SocketModule>();
        rack.Sockets.Add(socket);
        var sequence = go.AddComponent<LevelSequenceHappening>();
        happening.levelSequence = sequence;

        Module module = new GameObject("module").AddComponent<Module>();
        module.gameObject.SetActive(false);
        // Putting the module straight into the socket's field is enough to make the rack count as
        // not empty.
        typeof(SocketModule).GetField("_module", Field).SetValue(socket, module);
        Assert.False(happening.CanBeExited());
        typeof(SocketModule).GetField("_module", Field).SetValue(socket, null);
        Assert.True(happening.CanBeExited());

        happening.CurrentlyActive = true;
        happening.Exit();
        Assert.False(happening.CurrentlyActive);
        Assert.True(sequence.IsFinished());
        // Unity applies Destroy at the end of a frame, so one step runs before the null check.
        EngineLoop.Step(0.01f);
        Assert.True(happening == null);
    }
}
