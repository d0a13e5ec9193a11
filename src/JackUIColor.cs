/*
 * Colours a jack's main sprite from a list of per-colour configurations, picking the bright, muted
 * or default shade from the jack's charge and the linked JackUI's muted state.
 * GetColorConfiguration prefers a colour-blind entry when that mode is on and otherwise falls back
 * to any entry for the colour. Start subscribes RefreshColor to jack, module, rack, wiring and
 * colour-blind-mode events and applies it once. OnDestroy kills running tweens and removes the
 * subscriptions.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class JackUIColor : MonoBehaviour
{
    // Settings.
    [SerializeField] private float _colorChangeDuration = 0.3f;
    
    // Components.
    [SerializeField] private JackUI _jackUI;
    [SerializeField] private SpriteRenderer _spriteRenderer;
    /// <summary>
    /// Entries are matched on JackColor and the ColorBlindMode flag, and the first match in list
    /// order wins.
    /// </summary>
    [SerializeField] private List<JackColorConfiguration> _colorConfigurations;
    
    // Properties.
    public Jack Jack => _jackUI.Jack;
    public Module Module => Jack.Module;

    /// <summary>
    /// Unlike the cap and innards, this also listens to rack changes and colour-blind mode, because
    /// both can change the chosen configuration or the muted state.
    /// </summary>
    public void Start()
    {
        Jack.RepresentationConfig.SelectionChanged.AddListener(RefreshColor);

        Jack.ChargeConfig.ChargeValueChanged += RefreshColor;
        Jack.StatusEffectBucket.statusChanged.AddListener(RefreshColor);
        Jack.colorConfig.colorChanged.AddListener(RefreshColor);
        
        Module.SocketPlacement.ChangedSocket += OnModuleSocketChange;
        Module.SocketPlacement.ChangedRack.AddListener(OnModuleRackChange);
        Module.ModuleWiring.wiringChanged.AddListener(RefreshColor);
        Module.ModuleTrading.ownershipChanged += RefreshColor;
        Module.StatusEffectBucket.statusChanged.AddListener(RefreshColor);
        Module.ModuleDurability.durabilityChanged.AddListener(RefreshColor);
        ModularScreen.instance.wiringController.wiringOperationChanged.AddListener(RefreshColor);
        
        BasicManager<AccessibilityManager>.instance.ColorBlindModeChanged += RefreshColor;

        RefreshColor();
    }

    /// <summary>
    /// Returns null if no entry has the colour. Example: with colour-blind mode on and only a
    /// regular entry for that colour, the first search finds nothing and the second returns the
    /// regular entry.
    /// </summary>
    public JackColorConfiguration GetColorConfiguration(JackColor jackColor)
    {
        JackColorConfiguration result = null;
        
        if (BasicManager<AccessibilityManager>.instance.IsColorBlindModeEnabled)
        {
            result = _colorConfigurations.Find(x => x.Color == jackColor && x.ColorBlindMode);
        }

        if (result == null)
        {
            result = _colorConfigurations.Find(x => x.Color == jackColor);
        }

        return result;
    }

    private void OnModuleSocketChange(SocketModule formerSocket, SocketModule newSocket, bool playSoundAndAnimations)
    {
        RefreshColor();
    }

    private void OnModuleRackChange(ModuleRack formerRack, ModuleRack newRack)
    {
        RefreshColor();
    }

    /// <summary>
    /// Charge beats muting: a charged jack is bright even when muted. The lookup uses the jack's
    /// effective Color, not ColorRaw.
    /// </summary>
    private void RefreshColor()
    {
        // Stops any fade in progress so an older tween cannot overwrite the new colour.
        _spriteRenderer.DOKill();

        JackColorConfiguration colorConfiguration = GetColorConfiguration(Jack.colorConfig.Color);
        
        if (Jack.ChargeConfig.CurrentChargeValue > 0)
            _spriteRenderer.color = colorConfiguration.BrightColor;

        else if (_jackUI.IsMuted())
            _spriteRenderer.color = colorConfiguration.MutedColor;

        else _spriteRenderer.DOColor(colorConfiguration.DefaultColor, _colorChangeDuration);
    }
    
    public void OnDestroy()
    {
        // Kills tweens first so none keep writing to the renderer after destruction.
        _spriteRenderer.DOKill();

        Jack.RepresentationConfig.SelectionChanged.RemoveListener(RefreshColor);
        
        if (Jack)
        {
            Jack.ChargeConfig.ChargeValueChanged -= RefreshColor;
            Jack.colorConfig.colorChanged.RemoveListener(RefreshColor);
            Jack.StatusEffectBucket.statusChanged.RemoveListener(RefreshColor);
        }

        if (Module)
        {
            Module.ModuleWiring.wiringChanged.RemoveListener(RefreshColor);
            Module.SocketPlacement.ChangedSocket -= OnModuleSocketChange;
            Module.SocketPlacement.ChangedRack.RemoveListener(OnModuleRackChange);
            Module.ModuleWiring.wiringChanged.RemoveListener(RefreshColor);
            Module.ModuleTrading.ownershipChanged -= RefreshColor;
            Module.StatusEffectBucket.statusChanged.RemoveListener(RefreshColor);
            Module.ModuleDurability.durabilityChanged.RemoveListener(RefreshColor);
        }

        if (ModularScreen.instance != null)
        {
            ModularScreen.instance.wiringController.wiringOperationChanged.RemoveListener(RefreshColor);
        }
        
        if (BasicManager<AccessibilityManager>.IsInstanceValid)
        {
            BasicManager<AccessibilityManager>.instance.ColorBlindModeChanged -= RefreshColor;
        }
    }
}
