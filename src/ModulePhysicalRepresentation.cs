/*
 * Drives a module's on-screen representation: it copies the module's state into Animator
 * parameters and turns pointer hover, drag and drop into wiring and reposition operations on the
 * screen's controllers. Start subscribes ExchangeValuesWithAnimator to change events on the module
 * and on manager singletons, so each change recomputes every animator parameter at once, and
 * OnDestroy removes those subscriptions. IsMuted folds battle, loot, query, store, game-over and
 * happening checks into the single "isMuted" flag. Hovering sets the pending target of the current
 * operation (second jack or target socket), leaving clears it, and dropping executes and then
 * cancels the operation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

using DG.Tweening;
using Sequence = DG.Tweening.Sequence;
using System.Linq;

public class ModulePhysicalRepresentation : RepresentationPhysical, IHasAnimator, IPointerEnterHandler, IPointerExitHandler, IBeginDragHandler, IEndDragHandler, IDropHandler
{
    public ModulePhysicalRepresentationAnimator Animations;
    
    /// <summary>
    /// The attribute loads data saved under the old field name into charmBarMiddle, so existing
    /// scenes and prefabs keep their reference.
    /// </summary>
    [FormerlySerializedAs("dynamicCharmBar")]
    public VerticalLayoutGroup charmBarMiddle;
    public VerticalLayoutGroup charmBarBottom;
    public VerticalLayoutGroup charmBarTop;
    
    /// <summary>
    /// The transform that SetToSocketUI moves under a socket; OnDestroy kills tweens that target
    /// it.
    /// </summary>
    public Transform container;
    
    [SerializeField] protected Animator animator;
    /// <summary>
    /// Cast with "as", so this is null when the represented object is not a Module; OnDestroy
    /// checks for that before unsubscribing.
    /// </summary>
    public Module Module => RepresentedObject as Module;
    public Animator Animator => animator;

    /// <summary>
    /// The move tween from the last socket placement, kept so a new placement can kill it before
    /// starting another.
    /// </summary>
    private Tween _tween;

    /// <summary>
    /// Checks run in order and the first match returns true; false comes only when none applies.
    /// Several checks apply only in one phase (battle, loot pick, query, store, game over,
    /// happening), while the two status-effect checks apply in every phase.
    /// </summary>
    public bool IsMuted()
    {
        // An owner that is not an ICombatant skips this check; a combatant whose turn system is
        // not on the go mutes all its modules during a battle sequence.
        if (BasicManager<BattleManager>.instance.CurrentBattleSequence && Module.Owner() is ICombatant combatant && !combatant.TurnSystem.IsOnTheGo)
            return true;
        if (Module.ModuleAbility.HasFinishedActingThisTurn)
            return true;
        // After a loot pick, only modules that belong to the player stay active.
        if (BasicManager<LootFactory>.instance.currentLootSelection && 
            BasicManager<LootFactory>.instance.currentLootSelection.HasPicked && 
            !Module.ModuleTrading.BelongsToPlayer)
            return true;
        // During a firing conflict, only the conflict's possible targets stay active.
        if (BasicManager<SequenceQueue>.instance.CurrentSequence is QueryModuleFiringConflict queryConflict && 
            !queryConflict.PossibleTargets.Contains(Module))
            return true;
        // During a target query a module stays active if it is querying or is a possible target;
        // failing both mutes it.
        if (BasicManager<SequenceQueue>.instance.CurrentSequence is QueryTarget && 
            !(Module.IsQueryingForTarget() || Module.IsPossibleTargetOfTargetQuery()))
            return true;
        if (IsNotTradeableAtStore()) 
            return true;
        if (IsNotSalvageableAtGameOver()) 
            return true;
        if (IsNotTransmogrifiableAtTransmogrifier()) 
            return true;
        if (IsNotChargeableAtChargingStation()) 
            return true;
        if (IsNotDuplicableAtDuplicator()) 
            return true;
        if (IsNotUpgradeableAtUpgradeStation()) 
            return true;
        if (Module.StatusEffectBucket.HasStatusEffect("status-modulecooldown")) 
            return true;
        if (Module.StatusEffectBucket.HasStatusEffect("status-moduleoutoforder")) 
            return true;
        return false;
    }

    /// <summary>
    /// Applies only in the afterRun phase; a module that cannot be salvaged or is locked to its
    /// rack is muted there.
    /// </summary>
    private bool IsNotSalvageableAtGameOver()
    {
        return BasicManager<Game>.instance.GamePhase == GamePhase.afterRun
                && (Module.ModuleSettings.CannotBeSalvaged || Module.SocketPlacement.IsLockedToRack());
    }

    /// <summary>
    /// In a store, a module the player doesn't own and can't afford is muted, and so is any module,
    /// owned or not, that is not negotiable or is locked to its rack.
    /// </summary>
    private bool IsNotTradeableAtStore()
    {
        if (BasicManager<SequenceQueue>.instance.CurrentLevelSequence is StoreSequence)
        {
            if (!Module.ModuleTrading.BelongsToPlayer 
                && !Module.ModuleTrading.SufficientPlasmaToBuyThis())
                return true;
            if (Module.ModuleTrading.NotNegotiable 
                || Module.SocketPlacement.IsLockedToRack()) 
                return true;
        }
        return false;
    }

    /// <summary>
    /// Applies only while the level sequence is a happening whose specificity is a transmogrifier;
    /// it then returns the inverse of IsModuleValid. Any other sequence or specificity gives false.
    /// </summary>
    private bool IsNotTransmogrifiableAtTransmogrifier()
    {
        if (BasicManager<SequenceQueue>.instance.CurrentLevelSequence is LevelSequenceHappening happeningSequence)
        {
            if (happeningSequence.Happening.specificity != null)
            {
                if (happeningSequence.Happening.specificity is HHappeningSpecificityModuleTransmogrifier transmogrifierSpecificity)
                {
                    return !transmogrifierSpecificity.IsModuleValid(Module);
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Same pattern as the transmogrifier check, for a charging-station specificity.
    /// </summary>
    private bool IsNotChargeableAtChargingStation()
    {
        if (BasicManager<SequenceQueue>.instance.CurrentLevelSequence is LevelSequenceHappening happeningSequence)
        {
            if (happeningSequence.Happening.specificity != null)
            {
                if (happeningSequence.Happening.specificity is HappeningSpecificityChargingStation specificity)
                {
                    return !specificity.IsModuleValid(Module);
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Same pattern, for a duplicator specificity.
    /// </summary>
    private bool IsNotDuplicableAtDuplicator()
    {
        if (BasicManager<SequenceQueue>.instance.CurrentLevelSequence is LevelSequenceHappening happeningSequence)
        {
            if (happeningSequence.Happening.specificity != null)
            {
                if (happeningSequence.Happening.specificity is HappeningSpecificityModuleDuplicator specificity)
                {
                    return !specificity.IsModuleValid(Module);
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Same pattern, for an upgrader specificity.
    /// </summary>
    private bool IsNotUpgradeableAtUpgradeStation()
    {
        if (BasicManager<SequenceQueue>.instance.CurrentLevelSequence is LevelSequenceHappening happeningSequence)
        {
            if (happeningSequence.Happening.specificity != null)
            {
                if (happeningSequence.Happening.specificity is HappeningSpecificityModifierUpgrader specificity)
                {
                    return !specificity.IsModuleValid(Module);
                }
            }
        }

        return false;
    }

    /// <summary>
    /// base.Start runs first so the represented module is available before it is read here. The two
    /// adapter handlers exist because the rack and level-sequence events pass arguments that
    /// ExchangeValuesWithAnimator does not take.
    /// </summary>
    public override void Start()
    {
        base.Start();
        this.name = this.Module.Configuration.name + " Physical Representation";

        RepresentationConfig.SelectionChanged.AddListener(ExchangeValuesWithAnimator);

        BasicManager<Game>.instance.GamePhaseChanged += ExchangeValuesWithAnimator;

        Module.ChargeConfig.ChargeValueChanged += ExchangeValuesWithAnimator;
        Module.StatusEffectBucket.statusChanged.AddListener(ExchangeValuesWithAnimator);
        Module.ModuleAbility.sequencingStatusChanged.AddListener(ExchangeValuesWithAnimator);
        Module.SocketPlacement.ChangedRack.AddListener(OnRackChange);
        Module.RepresentationConfig.SelectionChanged.AddListener(ExchangeValuesWithAnimator);
        Module.ModuleDurability.durabilityChanged.AddListener(ExchangeValuesWithAnimator);

        BasicManager<SequenceQueue>.instance.SequenceChanged.AddListener(ExchangeValuesWithAnimator);
        BasicManager<SequenceQueue>.instance.LevelSequenceChanged.AddListener(OnLevelSequenceChanged);
        BasicManager<RunManager>.instance.RunPhaseChanged.AddListener(ExchangeValuesWithAnimator);

        // The economy manager may not exist, so its event is hooked only when an instance is
        // valid.
        if (BasicManager<EconomyManager>.IsInstanceValid)
            BasicManager<EconomyManager>.instance.PlasmaAmountChanged += ExchangeValuesWithAnimator;

        // Keeps the animator's state and parameter values when the object is disabled, so a
        // re-enabled module doesn't fall back to defaults until the next event.
        Animator.keepAnimatorStateOnDisable = true;
        // Initial push so the animator matches the module before any subscribed event fires.
        ExchangeValuesWithAnimator();
    }

    private void OnRackChange(ModuleRack oldRack, ModuleRack newRack)
    {
        ExchangeValuesWithAnimator();
    }

    /// <summary>
    /// Every parameter is recomputed on each call, whichever event triggered it, so the animator
    /// never mixes old and new values. The string names must match parameters in the Animator
    /// controller; "isMouseOver" is fed from the selection state.
    /// </summary>
    public void ExchangeValuesWithAnimator()
    {
        Animator.SetBool("willBeFiredThisTurn", Module.ModuleAbility.WillBeFiredThisTurn());
        Animator.SetBool("isPossibleTarget", Module.IsPossibleTargetOfTargetQuery());
        Animator.SetBool("isQueryingForTarget", Module.IsQueryingForTarget());
        Animator.SetBool("isOptionInFiringQuery", Module.IsOptionInNextFiringQuery());
        Animator.SetBool("isMuted", IsMuted());
        Animator.SetBool("isMouseOver", Module.RepresentationConfig.IsSelected);
        Animator.SetInteger("charge", Module.ChargeConfig.CurrentChargeValue);
        Animator.SetBool("crust",Module.StatusEffectBucket.HasStatusEffect("status-modulecrust"));
        Animator.SetBool("isCracked",Module.StatusEffectBucket.HasStatusEffect("status-modulecracked"));
        Animator.SetBool("isDestroyed",Module.ModuleDurability.IsDestroyed);
    }

    /// <summary>
    /// Reparenting keeps the world position, so the local position is now relative to the new
    /// socket and the tween starts from where the module was on screen. The previous tween is
    /// killed first so two moves never fight.
    /// </summary>
    public void SetToSocketUI(SocketModuleRepresentationPhysical newSocket, bool tweenMovement)
    {

        container.transform.SetParent(newSocket.transform);

        _tween?.Kill();

        if (tweenMovement)
        {
            var pos = container.transform.localPosition;
            // With tweening, z is lowered by one before a 0.1 second OutBack move to the socket
            // origin; the tween ends at z 0.
            pos.z--;
            container.transform.localPosition = pos;
            _tween = container.transform.DOLocalMove(Vector3.zero, 0.1f).SetEase(Ease.OutBack, 1f);
        }
        else
        {
            container.transform.localPosition = Vector3.zero;
        }

        // Scale and rotation snap to identity at once even when the position is tweened.
        container.transform.localScale = Vector3.one;
        container.transform.localRotation = Quaternion.Euler(Vector3.zero);
    }

    /// <summary>
    /// While wiring, the pluggable jack nearest the raycast hit becomes the second jack. With jacks
    /// 0.3 and 0.8 units away, the 0.3 one is chosen. Wiring takes priority; otherwise, while
    /// repositioning another module, this module's socket becomes the target, and hovering the
    /// module being moved sets nothing.
    /// </summary>
    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        if (Module.ModuleAbility.HasGlobalEffectOnTimeline())
            BasicManager<BattleManager>.instance?.timeline?.RelevantModuleHoverOrWiringChanged.Invoke();

        if (ModularScreen.instance.wiringController.CurrentWiringOperation != null)
        {
            WiringOperation wiringOperation = ModularScreen.instance.wiringController.CurrentWiringOperation;
            if (Module.ModuleWiring.GetJacksPossibleToPlug(wiringOperation).Count > 0)
            {
                wiringOperation.SecondJack = Module.ModuleWiring.GetJacksPossibleToPlug(wiringOperation)
                    .OrderBy(x => Vector3.Distance(x.RepresentationConfig.PhysicalRepresentation().transform.position, eventData.pointerCurrentRaycast.worldPosition)).First();
            }
        } else if (ModularScreen.instance.repositionController.CurrentRepositionOperation != null
                   && ModularScreen.instance.repositionController.CurrentRepositionOperation.Module != Module)
        {
            ModularScreen.instance.repositionController.CurrentRepositionOperation.TargetSocket = Module.SocketPlacement.Socket;
        }
    }

    /// <summary>
    /// If no reposition can start, clearing pointerDrag stops the event system from sending further
    /// drag events to this object, including OnEndDrag. Otherwise this module's jack colliders are
    /// switched off until the drag ends.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!ModularScreen.instance.repositionController.TryBeginRepositionOperation(Module))
        {
            eventData.pointerDrag = null;
            return;
        }
        
        SetAreJacksSelectable(false);
    }
    
    /// <summary>
    /// Unity sends OnDrop before OnEndDrag, so a drop on a module has already executed the
    /// operation; this cancel also covers drags that end elsewhere.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        ModularScreen.instance.repositionController.CancelCurrentRepositionOperation();
        SetAreJacksSelectable(true);
    }
    
    /// <summary>
    /// With a free jack, the operation executes and is then cancelled, whether or not it succeeded;
    /// without one, an error sound and a world message are shown and the wiring operation stays
    /// open. For a reposition, execution and cancelling also happen in that order.
    /// </summary>
    public void OnDrop(PointerEventData eventData)
    {
        if (ModularScreen.instance.wiringController.CurrentWiringOperation != null)
        {
            WiringOperation wiringOperation = ModularScreen.instance.wiringController.CurrentWiringOperation;
            if (Module.ModuleWiring.GetJacksPossibleToPlug(wiringOperation).Count > 0)
            {
                wiringOperation.SecondJack = Module.ModuleWiring.GetJacksPossibleToPlug(wiringOperation)
                    .OrderBy(x => Vector3.Distance(x.RepresentationConfig.PhysicalRepresentation().transform.position, eventData.pointerCurrentRaycast.worldPosition)).First();
                wiringOperation.TryExecute();
                ModularScreen.instance.wiringController.CancelCurrentWiringOperation();
            }
            else
            {
                Module.SoundConfig?.Play("error");
                Module.RepresentationConfig.CreateWorldMessage(
                    "worldmessage-module-nofreejacktowire", 
                    MessageType.error, 
                    new Dictionary<string, string>(),
                    1.2f,
                    null);
            }
        } else if (ModularScreen.instance.repositionController.CurrentRepositionOperation != null)
        {
            ModularScreen.instance.repositionController.CurrentRepositionOperation.TryExecute();
            ModularScreen.instance.repositionController.CancelCurrentRepositionOperation();
        }
    }

    public void Click(BaseEventData eventData)
    {
        Module.InteractionConfig.Click(eventData);
    }
    
    /// <summary>
    /// Unlike OnPointerEnter, this checks that the battle manager instance is valid before reaching
    /// the timeline. It clears whatever target OnPointerEnter set.
    /// </summary>
    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        if (BasicManager<BattleManager>.IsInstanceValid && Module.ModuleAbility.HasGlobalEffectOnTimeline())
            BasicManager<BattleManager>.instance.timeline
                .RelevantModuleHoverOrWiringChanged.Invoke();
        
        if (ModularScreen.instance.wiringController.CurrentWiringOperation != null)
        {
            ModularScreen.instance.wiringController.CurrentWiringOperation.SecondJack = null;
        } 
        else if (ModularScreen.instance.repositionController.CurrentRepositionOperation != null)
        {
            ModularScreen.instance.repositionController.CurrentRepositionOperation.TargetSocket = null;
        }
    }

    private void OnLevelSequenceChanged(LevelSequence oldSequence, LevelSequence newSequence)
    {
        ExchangeValuesWithAnimator();
    }

    /// <summary>
    /// A jack without a collider is skipped and logs a warning with its UI as context, so the loop
    /// never stops early.
    /// </summary>
    private void SetAreJacksSelectable(bool selectable)
    {
        foreach (Jack jack in Module.ModuleWiring.Jacks)
        {
            if (jack.JackUI.uiCollider == null)
                Debug.LogWarning($"Jack {jack.name} has no collider", jack.JackUI);
            else
                jack.JackUI.uiCollider.enabled = selectable;
        }
    }
    
    /// <summary>
    /// Mirrors Start. Manager and module members are checked before use because they may already be
    /// gone during teardown; DOTween.Kill on container stops any move tween from SetToSocketUI.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        DOTween.Kill(this);
        DOTween.Kill(container);
        RepresentationConfig?.SelectionChanged.RemoveListener(ExchangeValuesWithAnimator);
        if (BasicManager<Game>.IsInstanceValid)
            BasicManager<Game>.instance.GamePhaseChanged -= ExchangeValuesWithAnimator;

        if (Module != null)
        {
            Module.ChargeConfig.ChargeValueChanged -= ExchangeValuesWithAnimator;
            Module.StatusEffectBucket?.statusChanged.RemoveListener(ExchangeValuesWithAnimator);
            Module.ModuleAbility?.sequencingStatusChanged.RemoveListener(ExchangeValuesWithAnimator);
            Module.SocketPlacement?.ChangedRack.RemoveListener(OnRackChange);
            Module.RepresentationConfig.SelectionChanged.RemoveListener(ExchangeValuesWithAnimator);
            Module.ModuleDurability?.durabilityChanged.RemoveListener(ExchangeValuesWithAnimator);
        }
        
        if (BasicManager<SequenceQueue>.IsInstanceValid)
        {
            BasicManager<SequenceQueue>.instance.SequenceChanged.RemoveListener(ExchangeValuesWithAnimator);
            BasicManager<SequenceQueue>.instance.LevelSequenceChanged.RemoveListener(OnLevelSequenceChanged);
        }

        if (BasicManager<EconomyManager>.IsInstanceValid)
            BasicManager<EconomyManager>.instance.PlasmaAmountChanged -= ExchangeValuesWithAnimator;
        
        if (BasicManager<RunManager>.IsInstanceValid)
            BasicManager<RunManager>.instance.RunPhaseChanged.RemoveListener(ExchangeValuesWithAnimator);
    }
    
}
