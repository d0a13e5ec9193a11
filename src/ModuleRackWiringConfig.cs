using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class ModuleRackWiringConfig : Basic
{
    [SerializeField] private bool allowsWiring;

    public ModuleRack moduleRack;
    public bool AllowsWiring => allowsWiring;

    public List<Wire> wires = new();

    public UnityEvent rackWiringChanged = new();
    public GameObject wirePrefab;

    /// <summary>
    ///     Gets a list of jacks that are available to wire to from the perspective of the given jack.
    /// </summary>
    /// <param name="jackToWire"></param>
    /// <returns></returns>
    public List<Jack> GetAvailableJacksToWire(Jack jackToWire)
    {
        // Both outputs and inputs of every module in the rack are gathered, and the Cast lets the
        // two jack lists concatenate as one sequence of Jack.
        var allJacks = moduleRack.Modules.SelectMany(x => x.outputJackConfig.outputs).Cast<Jack>().Concat(
            moduleRack.Modules.SelectMany(x => x.inputJackConfig.inputs));
        return allJacks
            .Where(x => x != jackToWire && x.pluggingConfig.IsPossibleToPlug(jackToWire))
            .ToList();
    }

    /// <summary>
    ///     Removes all wires from the rack and un-toggles all on toggle modules
    /// </summary>
    public void ResetWiring()
    {
        // Iterates over a copy, because unplugging or destroying a wire can change the wires list
        // during the loop.
        foreach (var wire in wires.ToList())
        {
            wire.Unplug(true);
            Destroy(wire.gameObject);
        }

        // Toggle modules are switched off too, since a toggled-on module counts as active even
        // with no wires.
        foreach (var module in moduleRack.Modules.Where(x => x.ModuleAbility is ModuleAbilityWithToggle))
            (module.ModuleAbility as ModuleAbilityWithToggle).IsToggledOn = false;
    }

    /// <summary>
    ///     Spawns a connection between jacks
    /// </summary>
    /// <returns></returns>
    public Wire SpawnWire()
    {
        var instantiated = Instantiate(wirePrefab);
        // Wires live under this config's transform, so they move and are destroyed with the rack.
        instantiated.transform.SetParent(transform);
        var wire = instantiated.GetComponent<Wire>();
        wires.Add(wire);
        // The back reference is set after the wire is listed, so the wire can reach this config
        // and its list.
        wire.wiringConfig = this;
        return wire;
    }
}
