/*
 * Adds an on/off switch to a module ability. Player toggles go through TryToggle or TryToggleOff,
 * which refuse while the rack is live or disallows wiring, and report a refusal with an error
 * sound and a world message. Status changes and rack moves, subscribed in Start and removed in
 * OnDestroy, re-check ShouldForcefullyToggleOff and switch the module off when it holds.
 */
using UnityEngine;
using UnityEngine.Events;
using KBCore.Refs;
using UnityEngine.Serialization;

public class ModuleAbilityWithToggle : ModuleAbility
{
    public UnityEvent toggled = new UnityEvent();
    [SerializeField]
    protected bool _isToggledOn = true;

    public bool IsToggledOn {
        get {
            return _isToggledOn;
        }
        set {
            // Only a real change plays the switch sound and raises toggled, the screen state event
            // and the rack's wiring-changed event, so setting the same value twice is silent.
            if (_isToggledOn != value) {
                _isToggledOn = value;
                _module.SoundConfig?.Play("switch");
                toggled.Invoke();
                ModularScreen.instance.ModularStateChanged.Invoke();
                _module.SocketPlacement.Rack.wiringConfig.rackWiringChanged.Invoke();
            }
        }
    }
    
    /// <summary>
    /// True while the module carries the cooldown or out-of-order status, or has a Backpack owner;
    /// virtual so subclasses can add cases.
    /// </summary>
    public virtual bool ShouldForcefullyToggleOff {
        get {
            return _module.StatusEffectBucket.HasStatusEffect("status-modulecooldown") ||
                _module.StatusEffectBucket.HasStatusEffect("status-moduleoutoforder") ||
                _module.Owner() is Backpack;
        }
    }
    
    public void Start()
    {
        _module.StatusEffectBucket.statusChanged.AddListener(CheckForForcefulToggleOff);
        _module.SocketPlacement.ChangedRack.AddListener(OnRackChange);
    }

    /// <summary>
    /// Checks run in this order, and the first that fails decides the message shown; on success the
    /// state flips and the setter's events fire.
    /// </summary>
    public bool TryToggle() {
        if (_module.SocketPlacement.Rack.IsLive) {
            _module.SoundConfig?.Play("error");
            _module.RepresentationConfig.CreateWorldMessage("worldmessage-cannottogglemoduleduringfiresequence", MessageType.error);
            return false;
        }
        if (!_module.SocketPlacement.Rack.wiringConfig.AllowsWiring) {
            _module.SoundConfig?.Play("error");
            _module.RepresentationConfig.CreateWorldMessage("worldmessage-cannottogglemodulefromhere", MessageType.error);
            return false;
        }

        if (_module.StatusEffectBucket.HasStatusEffect("status-modulecooldown")) {
            _module.SoundConfig?.Play("error");
            _module.RepresentationConfig.CreateWorldMessage("name-status-modulecooldown", MessageType.error);
            return false;
        }
        if (_module.StatusEffectBucket.HasStatusEffect("status-moduleoutoforder")) {
            _module.SoundConfig?.Play("error");
            _module.RepresentationConfig.CreateWorldMessage("name-status-moduleoutoforder", MessageType.error);
            return false;
        }

        IsToggledOn = !IsToggledOn;
        return true;
    }

    /// <summary>
    /// Unlike TryToggle, the cooldown and out-of-order statuses do not block switching off.
    /// </summary>
    public bool TryToggleOff() {
        if (_module.SocketPlacement.Rack.IsLive) {
            _module.SoundConfig?.Play("error");
            _module.RepresentationConfig.CreateWorldMessage("worldmessage-cannottogglemoduleduringfiresequence", MessageType.error);
            return false;
        }
        if (!_module.SocketPlacement.Rack.wiringConfig.AllowsWiring) {
            _module.SoundConfig?.Play("error");
            _module.RepresentationConfig.CreateWorldMessage("worldmessage-cannottogglemodulefromhere", MessageType.error);
            return false;
        }
        IsToggledOn = false;
        return true;
    }

    /// <summary>
    /// Neither rack argument is used; moving under a Backpack owner is one way
    /// ShouldForcefullyToggleOff becomes true.
    /// </summary>
    void OnRackChange(ModuleRack formerRack, ModuleRack newRack)
    {
        CheckForForcefulToggleOff();
    }

    public void CheckForForcefulToggleOff()
    {
        if (ShouldForcefullyToggleOff)
            IsToggledOn = false;
    }

    public void OnDestroy()
    {
        _module.StatusEffectBucket.statusChanged.RemoveListener(CheckForForcefulToggleOff);
        _module.SocketPlacement.ChangedRack.RemoveListener(OnRackChange);
    }
}
