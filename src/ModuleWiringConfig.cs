using System.Linq;
using UnityEngine;

/// <summary>
/// Base wiring rules for a module; subclasses override readiness, distance from power and reaction
/// to new plugs.
/// </summary>
public class ModuleWiringConfig : MonoBehaviour
{
    [SerializeField] public ModuleWiring _moduleWiring;

    public Module Module => _moduleWiring.Module;

    public ModuleInputJackConfig InputJackConfig => _moduleWiring.InputJackConfig;
    public ModuleOutputJackConfig OutputJackConfig => _moduleWiring.OutputJackConfig;

    /// <summary>
    /// Psst, it's an over-ride. Differs from module to module.
    /// </summary>
    public virtual bool IsSufficientlyWiredForProperActivation()
    {
        // A toggle ability decides readiness alone, so wiring is ignored whenever the ability has
        // a toggle.
        if (_moduleWiring.Module.ModuleAbility is ModuleAbilityWithToggle toggle)
        {
            return toggle.IsToggledOn;
        }

        // A module with no input jacks can only prove it is wired through an output.
        if (InputJackConfig.inputs.Count == 0)
        {
            return OutputJackConfig.HasWiredJack;
        }
        else
        {
            // If you have inputs, then you must have a valid, wired input to be proper
            return InputJackConfig.HasWiredJack;
        }
    }

    /// <summary>
    /// Counts hops back to a module with nothing wired before it, taking the longest chain.
    /// Example: source, then A, then B gives B a distance of 2. A wiring loop would recurse without
    /// end.
    /// </summary>
    public virtual int GetDistanceFromPowerSource()
    {
        if (InputJackConfig.ModulesWiredBefore().Count == 0)
        {
            return 0;
        }

        return 1 + InputJackConfig.ModulesWiredBefore().Max(x => x.ModuleWiring.GetDistanceFromPowerSource());
    }

    /// <summary>
    /// Hooks called when a jack is plugged; the base does nothing.
    /// </summary>
    public virtual void Plug(InputJack slot)
    {

    }

    public virtual void Plug(OutputJack slot)
    {

    }
}
