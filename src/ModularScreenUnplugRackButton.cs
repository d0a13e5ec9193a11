/*
 * Unplug button on a player character's rack that resets the rack's wiring. It is interactable
 * only when the rack is not live and at least one of its modules is wired enough for some action;
 * visibility follows the base rule and the user-interface-hidden flag. Interactivity refreshes on
 * wiring, live-state and ability-query changes.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;
public class ModularScreenUnplugRackButton : UIButtonSpecificity
{
    [SerializeField]
    [FormerlySerializedAs("moduleRackPhysicalRepresentationPlayerCharacter")]
    private ModuleRackPhysicalRepresentationPlayerCharacter _moduleRackPhysicalRepresentationPlayerCharacter;

    public ModuleRack Rack => _moduleRackPhysicalRepresentationPlayerCharacter.ModuleRack;

    public override bool IsVisible()
    {
        if (base.IsVisible())
        {
            return !BasicManager<Game>.instance.IsUserInterfaceHidden;
        }
        return false;
    }

    public override bool IsInteractable()
    {
        // Any stops at the first sufficiently wired module; an empty rack is never interactable.
        if (Rack.Modules.Any((Module x) => x.ModuleWiring.IsSufficientlyWiredForAnyAction()))
        {
            return !Rack.IsLive;
        }
        return false;
    }

    public override void Start()
    {
        base.Start();
        BasicManager<Game>.instance.UserInterfaceVisibilityChanged += _uiButton.RefreshVisibility;
        // Wiring and live-state events belong to this button's own rack.
        Rack.wiringConfig.rackWiringChanged.AddListener(_uiButton.RefreshInteractivity);
        BasicManager<SequenceQueue>.instance.AbilityQueryChanged.AddListener(_uiButton.RefreshInteractivity);
        Rack.rackLiveStateChanged.AddListener(_uiButton.RefreshInteractivity);
    }

    public override void Click()
    {
        base.Click();
        Rack.wiringConfig.ResetWiring();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (BasicManager<Game>.IsInstanceValid)
        {
            BasicManager<Game>.instance.UserInterfaceVisibilityChanged -= _uiButton.RefreshVisibility;
        }
        // Rack listeners are skipped when the representation yields no rack.
        if (Rack != null)
        {
            Rack.wiringConfig.rackWiringChanged.RemoveListener(_uiButton.RefreshInteractivity);
            Rack.rackLiveStateChanged.RemoveListener(_uiButton.RefreshInteractivity);
        }
        if (BasicManager<SequenceQueue>.IsInstanceValid)
        {
            BasicManager<SequenceQueue>.instance.AbilityQueryChanged.RemoveListener(_uiButton.RefreshInteractivity);
        }
    }
}
