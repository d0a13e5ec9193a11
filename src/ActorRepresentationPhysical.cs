/*
 * Keeps a combatant's Animator in step with its game state and turns pointer input into targeting
 * and module drops. Start subscribes ExchangeValuesWithAnimator to selection, sequence and turn
 * events. It also subscribes to the charge, HP, power and status-effect events for whichever of
 * those interfaces the combatant implements, then runs one sync. OnDestroy removes the same
 * subscriptions. ExchangeValuesWithAnimator is the one place that reads state and writes animator
 * parameters. The pointer handlers mark or unmark this actor as the current target query's marked
 * target, or focus it while a module is being repositioned. OnDrop hands a dragged module to the
 * actor's rack.
 */
using System.Linq;
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ActorRepresentationPhysical : RepresentationPhysical, IHasAnimator, 
    IPointerEnterHandler,
    IPointerExitHandler,
    IDropHandler
{
    public ActorRepresentationPhysicalSprite sprite;
    public GravBar gravBar;
    public HealthBarPhysical healthBar;
    public PowerBar powerBar;

    public bool cannotJumpForward = false;

    public bool cannotBePushedBackwards = false;

    public LayoutGroup statusEffectsBar;
    public LayoutGroup statusEffectsTooltipBar;
    
    [SerializeField]
    private Animator animator;

    #region Combatant
    /// <summary>
    /// Null when the represented object is not an ICombatant. ExchangeValuesWithAnimator and the
    /// pointer handlers use Combatant and Targetable() without a null check, so the represented
    /// object is expected to implement both.
    /// </summary>
    public ICombatant Combatant => RepresentedObject as ICombatant;
    public ITargetable Targetable()
    {
        return RepresentedObject as ITargetable;
    }
    public Animator Animator => animator;

    
    #endregion
    
    #region Events
    public override void Start()
    {
        base.Start();

        // Renames the GameObject after the represented object's code, e.g. code "X1" gives "X1
        // Physical Representation".
        name = RepresentedObject.Code + " Physical Representation";
        
        RepresentationConfig.SelectionChanged.AddListener(ExchangeValuesWithAnimator);
        
        BasicManager<SequenceQueue>.instance.SequenceChanged.AddListener(ExchangeValuesWithAnimator);
        BasicManager<BattleManager>.instance.CurrentTurnChanged.AddListener(ExchangeValuesWithAnimator);

        if (Combatant is IHasChargeConfig iHasCharge)
        {
            iHasCharge.ChargeConfig.ChargeInflictionChanged.AddListener(ExchangeValuesWithAnimator);
            // Charge and HP changes mix UnityEvents (AddListener) with C# events (+=), so each
            // must be removed the same way in OnDestroy, or the handler stays attached after this
            // object is destroyed.
            iHasCharge.ChargeConfig.ChargeValueChanged += ExchangeValuesWithAnimator;
        }

        if (Combatant is IHasHPConfig iHasHP)
        {
            iHasHP.HPConfig.HPInflictionChanged.AddListener(ExchangeValuesWithAnimator);
            iHasHP.HPConfig.CurrentHPChanged += ExchangeValuesWithAnimator;
            iHasHP.HPConfig.DeathStateChanged += ExchangeValuesWithAnimator;
        }

        if (Combatant is IHasPowerConfig iHasPower)
        {
            iHasPower.PowerConfig.PowerInflictionChanged.AddListener(ExchangeValuesWithAnimator);
            iHasPower.PowerConfig.PowerValueChanged.AddListener(ExchangeValuesWithAnimator);
        }

        if (Combatant is IHasStatusEffects iHasStatus)
        {
            iHasStatus.StatusEffectBucket.statusChanged.AddListener(ExchangeValuesWithAnimator);
        }

        // Unity then keeps the parameter values set below when the object is disabled and
        // re-enabled, rather than resetting the controller.
        Animator.keepAnimatorStateOnDisable = true;
        
        // No event has fired yet, so this first call sets the initial animator state.
        ExchangeValuesWithAnimator();
    }

    public void Click(BaseEventData eventData)
    {
        SoundConfig?.Play("click");
        (Combatant as Character).Click(eventData);
    }

    public void ExchangeValuesWithAnimator()
    {
        // These parameter names must exist on the controller. Only "power" and "initiative" are
        // checked for existence before they are set.
        Animator.SetBool("isPossibleTarget", Targetable().IsPossibleTargetOfTargetQuery());
        // && binds tighter than ||, so the actor is highlighted when its turn is on the go, or
        // when it is inflictable and the target of the current infliction.
        Animator.SetBool("isHighlighted", Combatant.TurnSystem.IsOnTheGo ||
                                          RepresentedObject is IInflictable iInfliction
                                          && iInfliction.InflictionConfig.IsTargetOfCurrentInfliction());

        // Selection and being the marked target share one "isMouseOver" state, so hovering during
        // a target query looks the same as plain selection.
        Animator.SetBool("isMouseOver", representationConfig.IsSelected || 
                                        Targetable().IsMarkedTargetOfCurrentTargetQuery());

        if (Combatant is IHasChargeConfig chargeConfig)
        {
            Animator.SetInteger("receivingCharge", 
                chargeConfig.ChargeConfig.CurrentlyReceivingCharge);
        }

        if (Combatant is IHasHPConfig hpConfig)
        {
            Animator.SetInteger("receivingDamageHealing", 
                hpConfig.HPConfig.CurrentlyReceivingDamageHealing);
            Animator.SetBool("isDestroyed", 
                hpConfig.HPConfig.IsDead);
        }

        if (Combatant is IHasStatusEffects iHasStatus)
        {
            // Both flags compare against one IsAffected value, so at most one of them is true.
            // Both are false for any other StatusAffection value.
            Animator.SetBool("receivingBuff", 
                iHasStatus.StatusEffectBucket.IsAffected == StatusAffection.buffed);
            Animator.SetBool("receivingDebuff", 
                iHasStatus.StatusEffectBucket.IsAffected == StatusAffection.debuffed);
        }
        
        if (Combatant is IHasPowerConfig iHasPower)
        {
            // The parameter check runs on every sync, so controllers without a "power" parameter
            // are simply skipped.
            if (Animator.parameters.Any(p => p.name == "power"))
            {
                Animator.SetInteger("power", iHasPower.PowerConfig.CurrentPower);
            }
        }
        
        // Initiative is pushed for every combatant, not only for those with one of the config
        // interfaces above.
        if (Animator.parameters.Any(p => p.name == "initiative"))
        {
            Animator.SetInteger("initiative", Combatant.TurnSystem.Initiative);
        }
    }
    #endregion

    public override void OnPointerEnter(PointerEventData eventData)
    {
        // Focusing wins when a module is being dragged, it is not locked to a rack, and this actor
        // has a module rack. Otherwise a possible target that is not already marked becomes the
        // marked target of the current QueryTarget sequence.
        if (ModularScreen.instance.repositionController.CurrentRepositionOperation != null
            && ModularScreen.instance.repositionController.CurrentRepositionOperation.Module
            && !ModularScreen.instance.repositionController.CurrentRepositionOperation
            .Module.SocketPlacement.IsLockedToRack()
            && RepresentedObject is IHasModuleRack)
        {
            ModularScreen.instance.focusConfig.Focus(Combatant, true);
        }
        else if (Targetable().IsPossibleTargetOfTargetQuery() 
                 && !Targetable().IsMarkedTargetOfCurrentTargetQuery())
        {
            (BasicManager<SequenceQueue>.instance.CurrentSequence as QueryTarget)
                .MarkedTarget = Combatant as ITargetable;
        }
        // Base handling runs after either branch, and also when neither applies.
        base.OnPointerEnter(eventData);
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        // Clears the mark only if this actor holds it, so leaving one actor never clears a mark
        // already moved to another.
        if (Targetable().IsMarkedTargetOfCurrentTargetQuery())
        {
            (BasicManager<SequenceQueue>.instance.CurrentSequence as QueryTarget)
                .MarkedTarget = null;
        }
        base.OnPointerExit(eventData);
    }

    public void OnDrop(PointerEventData eventData)
    {
        // Acts only during a reposition operation and only on a combatant with a module rack. The
        // module is offered to the rack with a center preference, and the operation is then
        // cancelled whatever TryPassToRack returns.
        if (ModularScreen.instance.repositionController.CurrentRepositionOperation != null)
        {
            if (Combatant is IHasModuleRack hasModuleRack)
            {
                ModularScreen.instance.repositionController.CurrentRepositionOperation.Module.SocketPlacement
                    .TryPassToRack(hasModuleRack.ModuleRack, ModuleSocketPlacement.PreferedPositionZaltavelal.center);
                ModularScreen.instance.repositionController.CancelCurrentRepositionOperation();
            }
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        
        RepresentationConfig.SelectionChanged.RemoveListener(ExchangeValuesWithAnimator);
        // The sequence queue and battle manager are checked first, because during teardown they
        // may no longer be valid. RepresentationConfig is unsubscribed without such a check.
        if (BasicManager<SequenceQueue>.IsInstanceValid)
        {
            BasicManager<SequenceQueue>.instance.SequenceChanged
                .RemoveListener(ExchangeValuesWithAnimator);
        }

        if(BasicManager<BattleManager>.IsInstanceValid)
        {
            BasicManager<BattleManager>.instance.CurrentTurnChanged
                .RemoveListener(ExchangeValuesWithAnimator);
        }

        if (Combatant is IHasChargeConfig iHasCharge)
        {
            iHasCharge.ChargeConfig.ChargeInflictionChanged.RemoveListener(ExchangeValuesWithAnimator);
            iHasCharge.ChargeConfig.ChargeValueChanged -= ExchangeValuesWithAnimator;
        }

        
        if (Combatant is IHasHPConfig iHasHP)
        {
            iHasHP.HPConfig.HPInflictionChanged.RemoveListener(ExchangeValuesWithAnimator);
            iHasHP.HPConfig.CurrentHPChanged -= ExchangeValuesWithAnimator;
            iHasHP.HPConfig.DeathStateChanged -= ExchangeValuesWithAnimator;
        }
        
        if (Combatant is IHasPowerConfig iHasPower)
        {
            iHasPower.PowerConfig.PowerInflictionChanged.RemoveListener(ExchangeValuesWithAnimator);
            iHasPower.PowerConfig.PowerValueChanged.RemoveListener(ExchangeValuesWithAnimator);
        }
        
        if (Combatant is IHasStatusEffects iHasStatus)
        {
            iHasStatus.StatusEffectBucket.statusChanged.RemoveListener(ExchangeValuesWithAnimator);
        }
    }
}
