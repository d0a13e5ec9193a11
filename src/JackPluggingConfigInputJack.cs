/*
 * For an input jack: it accepts only output jacks, and on plug-in it records itself as the wire's
 * input end and registers with the module's wiring.
 */
using UnityEngine;

public class JackPluggingConfigInputJack : JackPluggingConfig
{
    public override bool IsPossibleToPlug(Jack outputJack) => outputJack is OutputJack && base.IsPossibleToPlug(outputJack);

    public override void PlugIn(Wire newWire)
    {
        base.PlugIn(newWire);
        newWire.InputJack = Jack as InputJack;
        Module.ModuleWiring.Plug(Jack as InputJack);
        Module.SocketPlacement.Rack.wiringConfig?.rackWiringChanged.Invoke();
    }

    public override void RemoveWire(bool playSounds = false)
    {
        // Clears the wire's input end before the base class nulls Wire.
        if (Wire)
            Wire.InputJack = null;
        base.RemoveWire(playSounds);
    }
}
