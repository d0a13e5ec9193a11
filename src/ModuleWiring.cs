using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class ModuleWiring : MonoBehaviour, IHasFMODSound
{
    [SerializeField] private Module _module;
    [SerializeField] private FMODSoundConfig fMODSoundConfig;
    public UnityEvent wiringChanged = new();

    public ModuleWiringConfig WiringConfig;

    public Module Module => _module;
    public FMODSoundConfig SoundConfig => fMODSoundConfig;

    public ModuleInputJackConfig InputJackConfig => Module.inputJackConfig;
    public IEnumerable<Jack> InputJacks => Module.inputJackConfig.Jacks;
    public ModuleOutputJackConfig OutputJackConfig => Module.outputJackConfig;
    public IEnumerable<Jack> OutputJacks => Module.outputJackConfig.Jacks;
    public IEnumerable<Jack> Jacks => InputJacks.Concat(OutputJacks);
    public IEnumerable<Jack> WiredJacks => Jacks.Where(jack => jack.pluggingConfig.Wire != null);

    public IEnumerable<Jack> GetUnwiredJacks()
    {
        // With the crust status effect only input jacks count as unwired candidates.
        return Module.StatusEffectBucket.HasStatusEffect("status-modulecrust") 
            ? InputJacks.Where(jack => jack.pluggingConfig.Wire == null) 
            : Jacks.Where(jack => jack.pluggingConfig.Wire == null);
    }

    public List<Jack> GetJacksPossibleToPlug(WiringOperation wiringOperation)
    {
        // A wire always joins an input to an output, so the opposite kind to the first jack is
        // offered.
        if (wiringOperation.FirstJack is InputJack)
            return OutputJacks.Where(x => x.pluggingConfig.IsPossibleToPlug(wiringOperation)).Cast<Jack>().ToList();

        if (wiringOperation.FirstJack is OutputJack)
            return InputJacks.Where(x => x.pluggingConfig.IsPossibleToPlug(wiringOperation)).Cast<Jack>().ToList();

        return new List<Jack>();
    }

    /// <summary>
    ///     Returns whether any of this module's jacks is selected
    /// </summary>
    /// <returns></returns>
    public bool HasSelectedJacks()
    {
        return Jacks.Count(jack => jack.RepresentationConfig.IsSelected) > 0;
    }

    public bool HasJackThatIsNotWiredThrough()
    {
        return Jacks.Any(x => x.pluggingConfig.IsNotWiredThrough());
    }

    /// <summary>
    ///     Gets the list of modules that are sufficiently wired after this one to care about whether or not this module is fully wired
    /// </summary>
    /// <returns></returns>
    public List<Module> ModulesWiredImmediatelyAfter()
    {
        // We stop if there are no output jacks at all
        if (OutputJacks.Count() == 0)
            return new List<Module>();

        // Only fully wired outputs count; Distinct merges several wires to the same module.
        return OutputJacks.Where(x => x.pluggingConfig.IsFullyWired())
            .Select(x => x.pluggingConfig.Wire.Other(Module)).Where(x => x != null).Distinct().ToList();
    }

    /// <summary>
    ///     Gets the list of modules that are sufficiently wired after this one to care about whether or not this module is fully wired, directly or indirectly
    /// </summary>
    /// <returns></returns>
    public List<Module> ModulesWiredAfter()
    {
        // We stop if there are no output jacks at all
        if (OutputJacks.Count() == 0)
            return new List<Module>();

        var allModules = new List<Module>();
        var allModulesRecursive = new List<Module>();

        allModules.AddRange(ModulesWiredImmediatelyAfter());

        // Recurses through every downstream module; a wiring loop would never end.
        foreach (var module in allModules.ToList()) allModulesRecursive.AddRange(module.ModuleWiring.ModulesWiredAfter());

        return allModulesRecursive.Concat(allModules).Distinct().ToList();
    }

    /// <summary>
    ///     Returns whether or not this module is wired in a way that it should always pulse
    /// </summary>
    /// <returns></returns>
    public virtual bool IsSufficientlyWiredForAnyAction()
    {
        // A toggle module's state overrides its wiring entirely.
        if (Module.ModuleAbility is ModuleAbilityWithToggle toggleable) return toggleable.IsToggledOn;

        return OutputJackConfig.HasWiredJack || InputJackConfig.HasWiredJack;
    }

    /// <summary>
    ///     Returns whether or not this module is wired in a way that it should pulse
    /// </summary>
    /// <returns></returns>
    public virtual bool IsSufficientlyWiredForProperActivation()
    {
        if (WiringConfig)
            return WiringConfig.IsSufficientlyWiredForProperActivation();

        if (Module.ModuleAbility is ModuleAbilityWithToggle toggleable) return toggleable.IsToggledOn;

        // A module with no inputs counts as a source, so a wired output is enough.
        if (InputJackConfig.inputs.Count == 0) return OutputJackConfig.HasWiredJack;

        return InputJackConfig.HasWiredJack;
    }

    public virtual void Plug(InputJack slot)
    {
        if (WiringConfig) WiringConfig.Plug(slot);
    }

    public virtual void Plug(OutputJack slot)
    {
        if (WiringConfig) WiringConfig.Plug(slot);
    }

    /// <summary>
    ///     Tries to remove all wires, despite the rules for this module being in the living area. If the module is in the living rack, then
    ///     it will not remove any wires.
    /// </summary>
    /// <param name="playSounds"></param>
    /// <returns></returns>
    public bool TryRemoveAllWires(bool playSounds = false)
    {
        // A live rack refuses removal and shows an error instead.
        if (Module.SocketPlacement.Rack && Module.SocketPlacement.Rack.IsLive)
        {
            Module.RepresentationConfig.CreateWorldMessage("error-wiringliverack", MessageType.error);
            return false;
        }

        RemoveAllWires(playSounds);
        return true;
    }

    /// <summary>
    ///     Removes all wires from both inputs and outputs
    /// </summary>
    /// <param name="playSounds"></param>
    public void RemoveAllWires(bool playSounds = false)
    {
        // The list is copied before unplugging, since unplugging changes each jack's Wire.
        foreach (var wire in InputJackConfig.inputs.Select(x => x.pluggingConfig.Wire)
                     .Concat(OutputJackConfig.outputs.Select(x => x.pluggingConfig.Wire))
                     .Where(x => x != null).ToList())
        {
            wire.Unplug(playSounds);
            Destroy(wire.gameObject);
        }
    }

    /// <summary>
    ///     Returns the number of steps it takes to get to a power source
    /// </summary>
    /// <returns></returns>
    public int GetDistanceFromPowerSource()
    {
        if (WiringConfig)
            return WiringConfig.GetDistanceFromPowerSource();

        if (InputJackConfig.ModulesWiredBefore().Count == 0)
            return 0;

        // Example: if the modules wired before have distances 0 and 2, the result is 1 + 2 = 3.
        return 1 + InputJackConfig.ModulesWiredBefore().Max(x => x.ModuleWiring.GetDistanceFromPowerSource());
    }

    public void Start()
    {
        wiringChanged.AddListener(RefreshStaticSound);
        Module.SocketPlacement.ChangedRack.AddListener(OnModuleRackChange);
    }

    private void RefreshStaticSound()
    {
        if (!SoundConfig?.GetFMODEvent("static"))
        {
            Debug.LogWarning("[ModuleWiringConfig] No static sound for " + Module.Configuration.name, this);
            return;
        }

        // Restarting on every wiring change keeps static playing while any jack is not wired
        // through.
        if (HasJackThatIsNotWiredThrough())
        {
            SoundConfig.GetFMODEvent("static").Stop();
            SoundConfig.GetFMODEvent("static").Play();
            return;
        }

        if (!HasJackThatIsNotWiredThrough()) SoundConfig.GetFMODEvent("static").Stop();
    }

    private void OnModuleRackChange(ModuleRack formerRack, ModuleRack newRack)
    {
        // Assumes the module already has a rack, since SetToSocket assigns the socket before
        // ChangedRack fires.
        if (!Module.SocketPlacement.Rack.wiringConfig.AllowsWiring) RemoveAllWires(true);
    }

    // Removes any listeners for catching changes on wiring
    public void OnDestroy()
    {
        wiringChanged.RemoveListener(RefreshStaticSound);
        Module.SocketPlacement.ChangedRack.RemoveListener(OnModuleRackChange);
    }
}
