/*
 * Places two modules in a two-socket rack and edits them as the modular screen would. Two jack
 * clicks wire a matching red pair, while green to blue is refused with an error message. The
 * unplug button destroys the rack's wire and clears both jacks. Repositioning moves a module into
 * an empty socket, and onto an occupied one it swaps the two. The trash button destroys what lies
 * in the bin.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// Editing a rack on the modular screen: wiring by two jack clicks, moving and swapping modules,
/// the trash bin's button and the rack's unplug button.
/// </summary>
public class RackEditingTests
{
    [Fact]
    public void JackClicksWireMatchingColours_RepositionMovesAndSwaps_TrashAndUnplugButtons()
    {
        ModuleConfiguration source = null, sink = null;
        Designer.NewScene(root =>
        {
            // The source has red and green outputs, and the sink has red and blue inputs, so the
            // first pair matches and the second does not.
            source = Designer.HoldModule("module-source", new JackColor[0], new[] { JackColor.red, JackColor.green });
            sink = Designer.HoldModule("module-sink", new[] { JackColor.red, JackColor.blue }, new JackColor[0]);
            Designer.WorldMessages(root);
        });
        ModuleRack rack = Designer.Rack("rack", 2, true);
        ModuleRack otherRack = Designer.Rack("other rack", 1, true);
        ModuleRack trashBin = Designer.Rack("trash bin", 1, false);
        ModularScreenUnplugRackButton unplugButton = Designer.UnplugButton(rack);
        UIButtonSpecificityTrashBin trashButton = Designer.Button<UIButtonSpecificityTrashBin>("trash button");
        trashButton.trashBin = trashBin;
        Module a = BasicManager<ModuleFactory>.instance.InstantiateModule(source, false);
        Module b = BasicManager<ModuleFactory>.instance.InstantiateModule(sink, false);
        a.SocketPlacement.SetToSocket(rack.Sockets[0]);
        b.SocketPlacement.SetToSocket(rack.Sockets[1]);
        Designer.Step();

        // Clicking an output and then an input makes one wire shared by both jacks, red because
        // both ends are red.
        Click(a.outputJackConfig.outputs[0]);
        Click(b.inputJackConfig.inputs[0]);
        Designer.Step();
        Wire wire = a.outputJackConfig.outputs[0].pluggingConfig.Wire;
        Assert.NotNull(wire);
        Assert.Same(wire, b.inputJackConfig.inputs[0].pluggingConfig.Wire);
        Assert.Equal(JackColor.red, wire.GetCurrentColor());

        // Green to blue does not match, so no wire is made and a colour-mismatch message is
        // posted.
        Click(a.outputJackConfig.outputs[1]);
        Click(b.inputJackConfig.inputs[1]);
        Designer.Step();
        Assert.Null(b.inputJackConfig.inputs[1].pluggingConfig.Wire);
        Assert.Contains(BasicManager<MessagingManager>.instance.Messages, m => m.Code == "error-jackcolormismatch");
        Click(b.inputJackConfig.inputs[1], PointerEventData.InputButton.Right);

        Press(unplugButton);
        // Unity's == shows the wire was destroyed, and the unplug also empties both jacks and the
        // rack's wire list.
        Assert.True(wire == null);
        Assert.Null(a.outputJackConfig.outputs[0].pluggingConfig.Wire);
        Assert.Null(b.inputJackConfig.inputs[0].pluggingConfig.Wire);
        Assert.Empty(rack.wiringConfig.wires);

        Reposition(a, otherRack.Sockets[0]);
        Assert.Same(a, otherRack.Sockets[0].Module);
        Assert.Null(rack.Sockets[0].Module);
        // Socket 0 of the other rack already holds a, so moving b there swaps them: a goes back to
        // b's old socket 1.
        Reposition(b, otherRack.Sockets[0]);
        Assert.Same(b, otherRack.Sockets[0].Module);
        Assert.Same(a, rack.Sockets[1].Module);

        Reposition(a, trashBin.Sockets[0]);
        // Pressing the trash button destroys the module in the bin, and after a frame it reads as
        // null and the bin is empty.
        Press(trashButton);
        Designer.Step();
        Assert.True(a == null);
        Assert.Empty(trashBin.Modules);
    }

    /// <summary>As a drag does: begun on the module, ended over the target socket.</summary>
    private static void Reposition(Module module, SocketModule target)
    {
        // The begin call must succeed before a target is set. Cancel runs after the execute, so
        // the controller holds no operation when the next Reposition begins.
        ModuleRepositionController controller = ModularScreen.instance.repositionController;
        Assert.True(controller.TryBeginRepositionOperation(module));
        controller.CurrentRepositionOperation.TargetSocket = target;
        controller.CurrentRepositionOperation.TryExecute();
        controller.CancelCurrentRepositionOperation();
        Designer.Step();
    }

    private static void Press(UIButtonSpecificity button)
    {
        Designer.Click(button.GetComponent<UIButton>());
        Designer.Step();
    }

    private static void Click(Jack jack, PointerEventData.InputButton button = PointerEventData.InputButton.Left)
    {
        // The jack UI's click handler is called directly with the chosen mouse button, without any
        // raycast; left is the default.
        jack.JackUI.OnPointerClick(new PointerEventData(EventSystem.current) { button = button });
    }
}
