/*
 * Base behaviour for a jack's on-screen representation. It mirrors jack and module state into
 * animator parameters and turns pointer events into wiring and repositioning operations on
 * ModularScreen's controllers. Start subscribes ExchangeValuesWithAnimator to every event that can
 * change those parameters and pushes them once; OnDestroy unsubscribes. Hover sets the current
 * wiring operation's SecondJack and exit clears it. Begin-drag starts an operation from this jack
 * when none is active, and drop tries and then cancels whichever operation is open. The cap,
 * innards and colour components also read IsMuted.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

public abstract class JackUI : RepresentationPhysical, IHasAnimator,
    IPointerEnterHandler, IPointerDownHandler, IPointerClickHandler, IPointerExitHandler, IBeginDragHandler, IDropHandler
{
    // Settings.
    [SerializeField] private List<AnimationCommand> _animationCommandsOnWire = new List<AnimationCommand>();
    [SerializeField] private List<AnimationCommand> _animationCommandsOnUnwire = new List<AnimationCommand>();

    // Components.
    [FormerlySerializedAs("cursor")] public JackCursor Cursor;
    public Collider uiCollider;  
    
    [SerializeField] [FormerlySerializedAs("isVertical")] private bool _isVertical;
    [SerializeField] private Animator animator;
    
    // Properties.
    public Jack Jack => RepresentedObject as Jack;
    public Module Module => Jack.Module;
    public Animator Animator => animator;
    
    /// <summary>
    /// A jack with a module is unmuted only if all of these hold: the module is not destroyed;
    /// wiring is allowed (no battle manager, no active battle sequence, no rack or wiring config,
    /// or the config allows wiring); there is no wiring operation, or this jack can accept it; it
    /// is not a leftover loot module; and it has neither the cooldown nor the out-of-order status.
    /// A jack with no module returns false.
    /// </summary>
    public virtual bool IsMuted()
    {
        if (Module != null)
        {
            if (!Module.ModuleDurability.IsDestroyed
                && (
                    !BasicManager<BattleManager>.instance 
                    || BasicManager<BattleManager>.instance.CurrentBattleSequence == null 
                    || !Module.SocketPlacement.Rack 
                    || !Module.SocketPlacement.Rack.wiringConfig 
                    || Module.SocketPlacement.Rack.wiringConfig.AllowsWiring)
                && (
                    !ModularScreen.instance 
                    || ModularScreen.instance.wiringController.CurrentWiringOperation == null
                    || Jack.pluggingConfig.IsPossibleToPlug(ModularScreen.instance.wiringController.CurrentWiringOperation))
                && !IsJackOnUnpickableModule()
                && !Module.StatusEffectBucket.HasStatusEffect("status-modulecooldown")
                && !Module.StatusEffectBucket.HasStatusEffect("status-moduleoutoforder"))
                return false;
            
            return true;
        }
        
        return false;
    }

    /// <summary>
    /// True once the player has already picked from the current loot selection and this module does
    /// not belong to the player, so the remaining offered modules read as muted.
    /// </summary>
    private bool IsJackOnUnpickableModule() =>
        BasicManager<LootFactory>.IsInstanceValid 
        && BasicManager<LootFactory>.instance.currentLootSelection
        && BasicManager<LootFactory>.instance.currentLootSelection.HasPicked 
        && !Module.ModuleTrading.BelongsToPlayer;

    /// <summary>
    /// Viral when the jack's own raw colour is viral, or when it is wired and the jack at the other
    /// end has the raw colour viral. &amp;&amp; binds tighter than ||, so the three wire checks
    /// form one alternative.
    /// </summary>
    protected bool IsViral() => Jack != null 
                                && (Jack.colorConfig.ColorRaw == JackColor.viral || Jack.pluggingConfig.Wire 
                                && Jack.pluggingConfig.Wire.Other(Jack) 
                                && Jack.pluggingConfig.Wire.Other(Jack).colorConfig.ColorRaw == JackColor.viral);

    /// <summary>
    /// Every event that can change a parameter pushed in ExchangeValuesWithAnimator is hooked here,
    /// including rack changes and colour-blind mode.
    /// </summary>
    public override void Start()
    {
        base.Start();
        
        RepresentationConfig.SelectionChanged.AddListener(ExchangeValuesWithAnimator);

        Jack.ChargeConfig.ChargeValueChanged += ExchangeValuesWithAnimator;
        Jack.StatusEffectBucket.statusChanged.AddListener(ExchangeValuesWithAnimator);
        Jack.colorConfig.colorChanged.AddListener(ExchangeValuesWithAnimator);
        
        Module.SocketPlacement.ChangedSocket += OnModuleSocketChange;
        Module.SocketPlacement.ChangedRack.AddListener(OnModuleRackChange);
        Module.ModuleWiring.wiringChanged.AddListener(ExchangeValuesWithAnimator);
        Module.ModuleTrading.ownershipChanged += ExchangeValuesWithAnimator;
        Module.StatusEffectBucket.statusChanged.AddListener(ExchangeValuesWithAnimator);
        Module.ModuleDurability.durabilityChanged.AddListener(ExchangeValuesWithAnimator);
        ModularScreen.instance.wiringController.wiringOperationChanged.AddListener(ExchangeValuesWithAnimator);

        BasicManager<AccessibilityManager>.instance.ColorBlindModeChanged += ExchangeValuesWithAnimator;
        
        // Keeps animator state across disabling, so re-enabling does not drop the parameters set
        // here.
        Animator.keepAnimatorStateOnDisable = true;

        // Pushes the initial values, since no event may fire before the first frame.
        ExchangeValuesWithAnimator();
    }
    
    /// <summary>
    /// Each command runs as its own coroutine on this object against the sequence queue's current
    /// sequence. They are started in list order without waiting for one another.
    /// </summary>
    public void PlayAnimationsOnWire()
    {
        foreach (AnimationCommand command in _animationCommandsOnWire)
            StartCoroutine(command.Execute(BasicManager<SequenceQueue>.instance.CurrentSequence));
    }

    public void PlayAnimationsOnUnwire()
    {
        foreach (AnimationCommand command in _animationCommandsOnUnwire)
            StartCoroutine(command.Execute(BasicManager<SequenceQueue>.instance.CurrentSequence));
    }
    
    /// <summary>
    /// Parameter names must match the animator controller. "current" receives the integer value of
    /// the jack's effective Color, while "isViral" is based on ColorRaw.
    /// </summary>
    public void ExchangeValuesWithAnimator()
    {
        Animator.SetBool("muted", IsMuted());
        Animator.SetBool("isViral", IsViral());
        
        Animator.SetInteger("current", (int)Jack.colorConfig.Color);
        Animator.SetInteger("charge", Jack.ChargeConfig.CurrentChargeValue);
        Animator.SetBool("isVertical", _isVertical);

        Animator.SetBool("isColorBlindMode", BasicManager<AccessibilityManager>.instance.IsColorBlindModeEnabled);
    }
    
    private void OnModuleSocketChange(SocketModule formerSocket, SocketModule newSocket, bool playSoundAndAnimations)
    {
        ExchangeValuesWithAnimator();
    }
    
    private void OnModuleRackChange(ModuleRack formerRack, ModuleRack newRack)
    {
        ExchangeValuesWithAnimator();
    }
    
    /// <summary>
    /// Notifies the timeline when this module's ability has a global effect on it. It then makes
    /// this jack the target of any wiring drag in progress, which JackCursor uses for highlighting.
    /// </summary>
    public override void OnPointerEnter(PointerEventData eventData) 
    {
        base.OnPointerEnter(eventData);

        if (Module.ModuleAbility.HasGlobalEffectOnTimeline())
            BasicManager<BattleManager>.instance.timeline.RelevantModuleHoverOrWiringChanged.Invoke();

        if (ModularScreen.instance.wiringController.CurrentWiringOperation != null)
            ModularScreen.instance.wiringController.CurrentWiringOperation.SecondJack = Jack;
    }
    
    /// <summary>
    /// Plays the tap sound on press, if a sound config exists.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        Jack.pluggingConfig.SoundConfig?.Play("tap");
    }

    /// <summary>
    /// Starts a wiring operation from this jack with no second jack yet. Nothing happens while an
    /// operation is already active, so a drag cannot replace it.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (ModularScreen.instance.wiringController.CurrentWiringOperation == null)
            ModularScreen.instance.wiringController.TryBeginWiringOperation(Jack, null);
    }
    
    /// <summary>
    /// Resets the screen's interaction timer before passing the click to the jack.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        ModularScreen.instance.InteractionTimer.ResetTimer();
        
        Jack.Click(eventData);
    }
    
    /// <summary>
    /// A drop completes whichever operation is active, with wiring taking priority over
    /// repositioning. Each is tried and then cancelled, so the controller is cleared whatever
    /// TryExecute does.
    /// </summary>
    public void OnDrop(PointerEventData eventData)
    {
        if (ModularScreen.instance.wiringController.CurrentWiringOperation != null)
        {
            ModularScreen.instance.wiringController.CurrentWiringOperation.SecondJack = Jack;
            ModularScreen.instance.wiringController.CurrentWiringOperation.TryExecute();
            ModularScreen.instance.wiringController.CancelCurrentWiringOperation();
        }

        else if (ModularScreen.instance.repositionController.CurrentRepositionOperation != null)
        {
            ModuleRepositionOperation operation = ModularScreen.instance.repositionController.CurrentRepositionOperation;
            // Repositioning onto a jack targets the socket of that jack's module.
            operation.TargetSocket = Jack.Module.SocketPlacement.Socket;
            operation.TryExecute();
            ModularScreen.instance.repositionController.CancelCurrentRepositionOperation();
        }
    }
    
    /// <summary>
    /// Clears SecondJack so that leaving the jack stops targeting it, undoing what OnPointerEnter
    /// set.
    /// </summary>
    public override void OnPointerExit(PointerEventData eventData) 
    {
        base.OnPointerExit(eventData);
        
        if (Module.ModuleAbility.HasGlobalEffectOnTimeline())
            BasicManager<BattleManager>.instance.timeline.RelevantModuleHoverOrWiringChanged.Invoke();
        
        if (ModularScreen.instance.wiringController.CurrentWiringOperation != null)
            ModularScreen.instance.wiringController.CurrentWiringOperation.SecondJack = null;
    }
    
    /// <summary>
    /// The selection listener sits on this representation's own config and is removed without a
    /// guard. Jack, module, screen and accessibility sources are checked first.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        
        RepresentationConfig.SelectionChanged.RemoveListener(ExchangeValuesWithAnimator);

        if (Jack)
        {
            Jack.ChargeConfig.ChargeValueChanged -= ExchangeValuesWithAnimator;
            Jack.colorConfig.colorChanged.RemoveListener(ExchangeValuesWithAnimator);
            Jack.StatusEffectBucket.statusChanged.RemoveListener(ExchangeValuesWithAnimator);
        }

        if (Module)
        {
            Module.ModuleWiring.wiringChanged.RemoveListener(ExchangeValuesWithAnimator);
            Module.SocketPlacement.ChangedSocket -= OnModuleSocketChange;
            Module.SocketPlacement.ChangedRack.RemoveListener(OnModuleRackChange);
            Module.ModuleWiring.wiringChanged.RemoveListener(ExchangeValuesWithAnimator);
            Module.ModuleTrading.ownershipChanged -= ExchangeValuesWithAnimator;
            Module.StatusEffectBucket.statusChanged.RemoveListener(ExchangeValuesWithAnimator);
            Module.ModuleDurability.durabilityChanged.RemoveListener(ExchangeValuesWithAnimator);
        }

        if (ModularScreen.instance != null)
        {
            ModularScreen.instance.wiringController.wiringOperationChanged.RemoveListener(ExchangeValuesWithAnimator);
        }

        if (BasicManager<AccessibilityManager>.IsInstanceValid)
        {
            BasicManager<AccessibilityManager>.instance.ColorBlindModeChanged -= ExchangeValuesWithAnimator;
        }
    }
}
