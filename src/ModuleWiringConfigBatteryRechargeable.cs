/*
 * Wiring rules for a rechargeable battery. It counts as sufficiently wired, and as a source at
 * distance zero, once its output side is wired. Plugging either side while the opposite side holds
 * wires plays an error sound and shows a world message. It then destroys those opposite wires and
 * raises wiringChanged, so wired inputs and wired outputs are not kept together.
 */
using System.Linq;
using UnityEngine;

public class ModuleWiringConfigBatteryRechargeable : ModuleWiringConfig
{
    public override bool IsSufficientlyWiredForProperActivation()
    {
        // Only the output matters here; the base rule's toggle and input checks are skipped.
        return _moduleWiring.OutputJackConfig.HasWiredJack;
    }

    public override int GetDistanceFromPowerSource()
    {
        if (OutputJackConfig.HasWiredJack)
        {
            return 0;
        }
        return base.GetDistanceFromPowerSource();
    }

    public override void Plug(InputJack slot)
    {
        if (OutputJackConfig.Jacks.Any(x => x.pluggingConfig.Wire))
        {
            Module.SoundConfig?.Play("error");
            Module.RepresentationConfig.CreateWorldMessage("worldmessage-error-batterychargedischarge", MessageType.error);

            foreach (Jack jack in OutputJackConfig.Jacks.Where(x => x.pluggingConfig.Wire))
            {
                GameObject.Destroy(((OutputJack)jack).pluggingConfig.Wire.gameObject);
            }

            _moduleWiring.wiringChanged.Invoke();
        }
    }

    public override void Plug(OutputJack slot)
    {
        if (InputJackConfig.inputs.Any(x => x.pluggingConfig.Wire))
        {
            Module.SoundConfig?.Play("error");
            Module.RepresentationConfig.CreateWorldMessage("worldmessage-error-batterychargedischarge", MessageType.error);

            foreach (InputJack jack in InputJackConfig.inputs.Where(x => x.pluggingConfig.Wire).ToList())
            {
                GameObject.Destroy(jack.pluggingConfig.Wire.gameObject);
            }

            _moduleWiring.wiringChanged.Invoke();
        }
    }
}
