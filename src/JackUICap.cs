/*
 * Tints a jack's cap sprite with a muted or a regular colour, depending on whether the linked
 * JackUI reports the jack as muted. Start subscribes RefreshColor to the jack, module and wiring
 * events that also feed JackUI's animator, leaving out rack changes and colour-blind mode, and
 * applies the colour once. OnDestroy removes those subscriptions.
 */
using UnityEngine;
using UnityEngine.Events;

public class JackUICap : MonoBehaviour
{
    // Settings.
    [SerializeField] private Color _colorMuted = new Color(0.5f, 0.5f, 0.5f, 1f);
    [SerializeField] private Color _colorRegular = Color.white;
    
    // Components.
    [SerializeField] private JackUI _jackUI;
    [SerializeField] private SpriteRenderer _spriteRenderer;
    
    // Properties.
    public Jack Jack => _jackUI.Jack;
    public Module Module => Jack.Module;

    /// <summary>
    /// Reaches the jack through _jackUI and uses ModularScreen.instance without checks, so both
    /// must be available by Start.
    /// </summary>
    public void Start()
    {
        Jack.RepresentationConfig.SelectionChanged.AddListener(RefreshColor);

        Jack.ChargeConfig.ChargeValueChanged += RefreshColor;
        Jack.StatusEffectBucket.statusChanged.AddListener(RefreshColor);
        Jack.colorConfig.colorChanged.AddListener(RefreshColor);
        
        Module.SocketPlacement.ChangedSocket += OnModuleSocketChange;
        Module.ModuleWiring.wiringChanged.AddListener(RefreshColor);
        Module.ModuleTrading.ownershipChanged += RefreshColor;
        Module.StatusEffectBucket.statusChanged.AddListener(RefreshColor);
        Module.ModuleDurability.durabilityChanged.AddListener(RefreshColor);
        ModularScreen.instance.wiringController.wiringOperationChanged.AddListener(RefreshColor);

        RefreshColor();
    }

    private void OnModuleSocketChange(SocketModule formerSocket, SocketModule newSocket, bool playSoundAndAnimations)
    {
        RefreshColor();
    }

    /// <summary>
    /// The colour is chosen from IsMuted alone and assigned without a tween, so it changes at once.
    /// </summary>
    private void RefreshColor()
    {
        if (_jackUI.IsMuted()) 
            _spriteRenderer.color = _colorMuted;

        else _spriteRenderer.color = _colorRegular;
    }
    
    /// <summary>
    /// Mirrors Start's subscriptions. The jack, module and screen sources are guarded because they
    /// may be destroyed before this component.
    /// </summary>
    public void OnDestroy()
    {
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
            Module.ModuleWiring.wiringChanged.RemoveListener(RefreshColor);
            Module.ModuleTrading.ownershipChanged -= RefreshColor;
            Module.StatusEffectBucket.statusChanged.RemoveListener(RefreshColor);
            Module.ModuleDurability.durabilityChanged.RemoveListener(RefreshColor);
        }

        if (ModularScreen.instance != null)
        {
            ModularScreen.instance.wiringController.wiringOperationChanged.RemoveListener(RefreshColor);
        }
    }
}
