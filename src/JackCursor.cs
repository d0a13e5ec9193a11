/*
 * Shows or hides a cursor sprite over a jack and tints it whenever the jack's selection, charge,
 * module status, module socket or the current wiring operation changes. IsVisible and
 * IsHighlighted are plain queries over that state. The Start subscriptions keep the cursor current
 * by calling RefreshColor, which is overridden here, and the base class's RefreshVisibility.
 * OnDestroy removes those same subscriptions, guarding each source that may already be gone.
 */
using UnityEngine;
using UnityEngine.Events;

public class JackCursor : RepresentationCursor
{
    // Settings.
    public Color colorMuted;
    public Color colorHover;
    
    // Components.
    [SerializeField] protected bool _isMarked;
    
    // Properties.
    public Jack Jack => RepresentedObject as Jack;
    public Module Module => Jack ? Jack.Module : null;
    
    public bool IsMarked
    {
        get => _isMarked;
        // Setting the flag refreshes visibility at once, so callers need no separate refresh.
        set
        {
            _isMarked = value;
            RefreshVisibility();
        }
    }

    /// <summary>
    /// True while a wiring operation is in progress and this jack could accept it. The
    /// ModularScreen.instance check makes it false when no screen exists.
    /// </summary>
    private bool IsPossibleJackInWiringOperation => ModularScreen.instance 
                                                    && ModularScreen.instance.wiringController.CurrentWiringOperation != null 
                                                    && Jack.pluggingConfig.IsPossibleToPlug(ModularScreen.instance.wiringController.CurrentWiringOperation);
    
    /// <summary>
    /// True when the current operation's SecondJack is this jack. JackUI sets that target on hover
    /// and drop and clears it on pointer exit.
    /// </summary>
    private bool IsSelectedJackInWiringOperation =>
        ModularScreen.instance.wiringController.CurrentWiringOperation != null &&
        ModularScreen.instance.wiringController.CurrentWiringOperation.SecondJack == Jack;

    /// <summary>
    /// Decides between the hover colour and the muted colour: the jack is either selected, or it is
    /// the target of the current wiring drag.
    /// </summary>
    public bool IsHighlighted => Jack.RepresentationConfig.IsSelected || IsSelectedJackInWiringOperation;

    /// <summary>
    /// Because &amp;&amp; binds tighter than ||, there are four alternatives: marked, charged above
    /// zero, a valid plug target during wiring, or selected while no wiring is in progress.
    /// Example: a selected, uncharged jack hides once a drag starts unless it can accept that wire.
    /// </summary>
    public override bool IsVisible() => 
        IsMarked ||
        Jack.ChargeConfig.CurrentChargeValue > 0 || 
        IsPossibleJackInWiringOperation || 
        ModularScreen.instance 
        && ModularScreen.instance.wiringController.CurrentWiringOperation == null 
        && Jack.RepresentationConfig.IsSelected;

    /// <summary>
    /// Sources that affect both colour and visibility get both refreshes. Module status and socket
    /// changes only affect visibility.
    /// </summary>
    public override void Start()
    {
        base.Start();
        
        Jack.RepresentationConfig.SelectionChanged.AddListener(RefreshColor);
        Jack.RepresentationConfig.SelectionChanged.AddListener(RefreshVisibility);

        ModularScreen.instance.wiringController.wiringOperationChanged.AddListener(RefreshColor);
        ModularScreen.instance.wiringController.wiringOperationChanged.AddListener(RefreshVisibility);

        Jack.ChargeConfig.ChargeValueChanged += RefreshVisibility;
        Jack.ChargeConfig.ChargeValueChanged += RefreshColor;
        
        Module.StatusEffectBucket.statusChanged.AddListener(RefreshVisibility);
        Module.SocketPlacement.ChangedSocket += OnModuleSocketChange;
    }

    private void OnModuleSocketChange(SocketModule formerSocket, SocketModule newSocket, bool playSoundAndAnimations)
    {
        RefreshVisibility();
    }

    /// <summary>
    /// The choice depends only on IsHighlighted, so charge and muting never change the cursor's
    /// tint.
    /// </summary>
    protected override void RefreshColor()
    {
        if (IsHighlighted)
        {
            _spriteRenderer.color = colorHover;
            return;
        }
        
        _spriteRenderer.color = colorMuted;
    }

    /// <summary>
    /// The truthiness checks skip sources that are gone during teardown. The selection and status
    /// listeners are also reached through ?. on their configs.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();

        if (Jack)
        {
            Jack.RepresentationConfig?.SelectionChanged.RemoveListener(RefreshColor);
            Jack.RepresentationConfig?.SelectionChanged.RemoveListener(RefreshVisibility);
            Jack.ChargeConfig.ChargeValueChanged -= RefreshVisibility;
            Jack.ChargeConfig.ChargeValueChanged -= RefreshColor;
        }

        if (Module)
        {
            Module.StatusEffectBucket?.statusChanged.RemoveListener(RefreshVisibility);
            Module.SocketPlacement.ChangedSocket -= OnModuleSocketChange;
        }
        
        if (ModularScreen.instance)
        {
            ModularScreen.instance.wiringController.wiringOperationChanged.RemoveListener(RefreshColor);
            ModularScreen.instance.wiringController.wiringOperationChanged.RemoveListener(RefreshVisibility);
        }
    }
}
