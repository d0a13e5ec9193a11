/*
 * Holds one jack's wire. The Wire setter is where every change gets broadcast: to WiringChanged,
 * the module, the rack, the timelines and the modular screen. IsPossibleToPlug gathers the plug
 * checks. Start subscribes to color, status and socket changes, and OnDestroy undoes those
 * subscriptions. CheckForForcefulWireRemoval drops a wire that no longer fits. Input and output
 * subclasses record which end of the wire this jack is.
 */
using System.Linq;
using UnityEngine;

public abstract class JackPluggingConfig : BasicConfig, IHasFMODSound
{
    [SerializeField] protected Wire _wire;
    [SerializeField] FMODSoundConfig fMODSoundConfig;
    public FMODSoundConfig SoundConfig => fMODSoundConfig;

    public Wire Wire
    {
        get => _wire;
        set
        {
            // Assigning the same wire again raises nothing.
            if (_wire != value)
            {
                _wire = value;
                WiringChanged?.Invoke();
                if (Module)
                {
                    Module.ModuleWiring?.wiringChanged.Invoke();
                    Module.SocketPlacement?.Rack?.wiringConfig?.rackWiringChanged.Invoke();
                    // The timeline is marked dirty only for abilities that have an exhaustion
                    // config.
                    if (Module.ModuleAbility.Ability.exhaustionConfig && TimelineUI.Instance)
                        TimelineUI.Instance.SetDirty();
                    if (Module.ModuleAbility.HasGlobalEffectOnTimeline() && BasicManager<BattleManager>.instance)
                        BasicManager<BattleManager>.instance.timeline.RelevantModuleHoverOrWiringChanged.Invoke();
                }

                if (ModularScreen.instance)
                    ModularScreen.instance.ModularStateChanged.Invoke();
            }
        }
    }

    public event System.Action WiringChanged;

    public Jack Jack => Entity as Jack;
    public Module Module => Jack.Module;

    /// <summary>
    /// Null unless the wire has a jack at both ends.
    /// </summary>
    public Jack OtherJack() => IsFullyWired() ? Wire.Other(Jack) : null;

    public bool IsFullyWired() => Wire && Wire.Other(Jack);

    /// <summary>
    /// True when a wire is attached but has no jack at its other end.
    /// </summary>
    public bool IsNotWiredThrough() => Wire && !Wire.Other(Jack);

    /// <summary>
    /// Every condition must hold: the jack is not locked, the module sits in a rack whose wiring
    /// config allows wiring, the wiring would not form a cycle, the modules differ, and the colors
    /// match. Short-circuiting checks Rack before wiringConfig.
    /// </summary>
    public virtual bool IsPossibleToPlug(Jack jack) => !Jack.lockConfig.CannotBeWired() && Module.SocketPlacement.Rack && Module.SocketPlacement.Rack.wiringConfig && Module.SocketPlacement.Rack.wiringConfig.AllowsWiring && !IsWiringCircular(jack) && Module != jack.Module && Jack.colorConfig.ColorMatch(jack.colorConfig.Color);

    public virtual bool IsPossibleToPlug(WiringOperation wiringOperation) => IsPossibleToPlug(wiringOperation.FirstJack);

    protected virtual bool ShouldForcefullyRemoveWire()
    {
        // The wire is removed when the other end is gone, when the colors no longer match, or when
        // the module is on cooldown or out of order.
        return !Jack.pluggingConfig.OtherJack() || !Jack.colorConfig.ColorMatch(Jack.pluggingConfig.OtherJack().colorConfig.Color) || Module.StatusEffectBucket.HasStatusEffect("status-modulecooldown") || Module.StatusEffectBucket.HasStatusEffect("status-moduleoutoforder");
    }

    /// <summary>
    /// Collects the modules before and after the other jack's module. If this module is among them,
    /// plugging would close a loop. A "module-generatordual" on either side skips the check.
    /// </summary>
    public bool IsWiringCircular(Jack firstJack) => Module.Configuration.name != "module-generatordual" && firstJack.Module.Configuration.name != "module-generatordual" && firstJack.Module.inputJackConfig.ModulesWiredBefore().Concat(firstJack.Module.ModuleWiring.ModulesWiredAfter()).Distinct().Contains(Module);

    public bool IsWiringCircular(WiringOperation wiringOperation) => IsWiringCircular(wiringOperation.FirstJack);

    public override void Start()
    {
        base.Start();
        // Each subscription here is removed again in OnDestroy.
        Jack.colorConfig.colorChanged.AddListener(CheckForForcefulWireRemoval);
        Module.StatusEffectBucket.statusChanged.AddListener(CheckForForcefulWireRemoval);
        Module.SocketPlacement.ChangedSocket += OnModuleSocketChange;
    }

    private void OnModuleSocketChange(SocketModule oldSocket, SocketModule newSocket, bool playSoundAndAnimations)
    {
        // Moving the module to another socket recomputes the wire's length.
        if (Wire)
            Wire.CalculateLength();
    }

    public virtual void PlugIn(Wire newWire)
    {
        // The setter broadcasts the change before the animation plays.
        Wire = newWire;
        Jack.JackUI.PlayAnimationsOnWire();
    }

    public virtual void RemoveWire(bool playAnimations = false)
    {
        if (Wire)
        {
            Wire = null;
            if (playAnimations)
                Jack.JackUI.PlayAnimationsOnUnwire();
        }
    }

    public virtual void CheckForForcefulWireRemoval()
    {
        if (Wire && ShouldForcefullyRemoveWire())
        {
            // Keeps a reference because clearing Wire first makes the setter broadcast the empty
            // state. Only after that is the wire unplugged and its GameObject destroyed.
            Wire toBeDestroyed = Wire;
            Wire = null;
            toBeDestroyed.Unplug(true);
            Destroy(toBeDestroyed.gameObject);
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // Null-guarded so that teardown still runs when the jack or module parts are missing.
        Jack?.colorConfig?.colorChanged.RemoveListener(CheckForForcefulWireRemoval);
        if (Module)
        {
            Module.StatusEffectBucket?.statusChanged.RemoveListener(CheckForForcefulWireRemoval);
            Module.SocketPlacement.ChangedSocket -= OnModuleSocketChange;
        }
    }
}
