/// <summary>
/// Output-jack plugging accepts only input jacks and refuses while the module has
/// "status-modulecrust". That same status forces an existing wire off. On plug-in, the jack becomes
/// the wire's output end and registers with the module's wiring, and unplugging clears that end.
/// </summary>
public class JackPluggingConfigOutputJack : JackPluggingConfig
{
    public override bool IsPossibleToPlug(Jack inputJack) => inputJack is InputJack && !Jack.Module.StatusEffectBucket.HasStatusEffect("status-modulecrust") && base.IsPossibleToPlug(inputJack);

    protected override bool ShouldForcefullyRemoveWire() => base.ShouldForcefullyRemoveWire() || Jack.Module.StatusEffectBucket.HasStatusEffect("status-modulecrust");

    public override void PlugIn(Wire wire)
    {
        base.PlugIn(wire);
        wire.OutputJack = Jack as OutputJack;
        Jack.Module.ModuleWiring.Plug(Jack as OutputJack);
        Module.SocketPlacement.Rack.wiringConfig?.rackWiringChanged.Invoke();
    }

    public override void RemoveWire(bool playSounds = false)
    {
        if (Wire)
            Wire.OutputJack = null;
        base.RemoveWire(playSounds);
    }
}
