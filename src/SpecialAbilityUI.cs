/*
 * Represents a special ability whose animator reflects battle state, hover and whether the ability
 * can run now. Battle, ability-query, screen-layout, tutorial and rack-wiring events all lead into
 * ExchangeValuesWithAnimator, which recomputes every parameter from scratch rather than tracking
 * what changed. OnDestroy removes the same listeners and checks each manager that may already be
 * gone.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SpecialAbilityUI : RepresentationPhysical, IHasAnimator
{
    [SerializeField] protected Animator animator;

    public Animator Animator => animator;

    public SpecialAbility SpecialAbility() => RepresentedObject as SpecialAbility;

    public override void Start()
    {
        base.Start();
        RepresentationConfig.SelectionChanged.AddListener(ExchangeValuesWithAnimator);
        BasicManager<BattleManager>.instance.BattleChanged.AddListener(ExchangeValuesWithAnimator);
        BasicManager<SequenceQueue>.instance.AbilityQueryChanged.AddListener(ExchangeValuesWithAnimator);
        BasicManager<ScreenManager>.instance.screenLayoutChanged.AddListener(ExchangeValuesWithAnimator);
        
        // Tutorial updates are followed only when a tutorial manager exists at Start; one created
        // later is not subscribed.
        if (BasicManager<TutorialManager>.IsInstanceValid)
        {
            BasicManager<TutorialManager>.instance.tutorialChanged.AddListener(ExchangeValuesWithAnimator);
        }
        
        // Rack-fire abilities also depend on how the module rack is wired, so wiring changes
        // refresh the animator as well.
        if (SpecialAbility() is SpecialAbilityModularRackFire modularRackFire)
        {
            modularRackFire.ModuleRack().wiringConfig.rackWiringChanged.AddListener(ExchangeValuesWithAnimator);
            
        }

        name = SpecialAbility().Code + " UI";

        // Keeps animator state across disable, then pushes the initial values once.
        Animator.keepAnimatorStateOnDisable = true;
        ExchangeValuesWithAnimator();
    }

    /// <summary>
    /// Raising SelectionChanged here reaches ExchangeValuesWithAnimator, which reads the updated
    /// selection for isMouseOver.
    /// </summary>
    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        RepresentationConfig.SelectionChanged.Invoke();
    }
    
    public void ExchangeValuesWithAnimator()
    {
        // Computed once and used twice: as the canBeExecuted parameter and to enable the
        // Selectable. As a result, an ability that cannot be executed cannot be selected or
        // navigated to.
        bool canBeExecuted = SpecialAbility().CanBeSelectedForExecution(BasicManager<SequenceQueue>.instance.CurrentSequence);
        // inBattle is true whenever a battle sequence is current.
        Animator.SetBool("inBattle", BasicManager<BattleManager>.instance.CurrentBattleSequence != null);
        Animator.SetBool("isMouseOver", representationConfig.IsSelected);
        Animator.SetBool("canBeExecuted", canBeExecuted);

        if (TryGetComponent(out Selectable selectable))
        {
            selectable.enabled = canBeExecuted;
        }
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        RepresentationConfig.SelectionChanged.Invoke();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        RepresentationConfig.SelectionChanged.RemoveListener(ExchangeValuesWithAnimator);
        if(BasicManager<BattleManager>.IsInstanceValid)
        {
            BasicManager<BattleManager>.instance?.BattleChanged.RemoveListener(ExchangeValuesWithAnimator);
        }
        if (BasicManager<SequenceQueue>.IsInstanceValid)
        {
        BasicManager<SequenceQueue>.instance.AbilityQueryChanged.RemoveListener(ExchangeValuesWithAnimator);
        }
        
        if (BasicManager<ScreenManager>.IsInstanceValid)
        {
        BasicManager<ScreenManager>.instance.screenLayoutChanged.RemoveListener(ExchangeValuesWithAnimator);
        }
        
        if (BasicManager<TutorialManager>.IsInstanceValid)
        {
            BasicManager<TutorialManager>.instance.tutorialChanged.RemoveListener(ExchangeValuesWithAnimator);
        }
        if (SpecialAbility() is SpecialAbilityModularRackFire modularRackFire)
        {
            modularRackFire.ModuleRack()?.wiringConfig.rackWiringChanged.RemoveListener(ExchangeValuesWithAnimator);
        }
    
    }
    
}
