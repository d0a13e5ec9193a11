/*
 * Builds the smallest object graph in which PlayerSquad can reach the backpack. It is a run
 * manager whose current run holds a backpack with a rack, one socket and one module, linked
 * through private fields by reflection. It then checks that the parameterless Modules and
 * ModuleRacks include the backpack's module and rack, and that passing false leaves both out.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Squad.Modules and Squad.ModuleRacks count the backpack unless asked not to.
/// </summary>
public class SquadModulesTests
{
    [Fact]
    public void Modules_WithoutArgument_IncludeBackpack()
    {
        RunManager runManager = RunManager.instance ?? new GameObject("runmanager").AddComponent<RunManager>();
        Run run = new GameObject("run").AddComponent<Run>();
        runManager.currentRun = run;
        run.backpack = new GameObject("backpack").AddComponent<Backpack>();
        ModuleRack rack = run.backpack.gameObject.AddComponent<ModuleRack>();
        typeof(Backpack).GetField("_moduleRack", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(run.backpack, rack);
        SocketModule socket = rack.gameObject.AddComponent<SocketModule>();
        rack.Sockets.Add(socket);
        Module module = new GameObject("module").AddComponent<Module>();
        typeof(SocketModule).GetField("_module", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(socket, module);
        // The squad gets no characters here, so the module and rack it reports can only come from
        // the backpack.
        PlayerSquad squad = run.gameObject.AddComponent<PlayerSquad>();

        Assert.Contains(module, squad.Modules());
        Assert.Contains(rack, squad.ModuleRacks());
        Assert.DoesNotContain(module, squad.Modules(false));
        Assert.DoesNotContain(rack, squad.ModuleRacks(false));
    }
}
