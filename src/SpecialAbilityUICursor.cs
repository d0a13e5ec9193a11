/*
 * Drives a cursor over a special ability's representation. It is shown only for an ability of a
 * non-enemy combatant that can be selected for the current sequence, and its sprite colour shows
 * selection or a pulsing tutorial hint. Start subscribes visibility and colour refreshes to turn,
 * ability-query, tutorial, rack-wiring and selection events. OnDestroy removes the same handlers,
 * checking IsInstanceValid before touching each manager.
 */
using DG.Tweening;
using UnityEngine;

public class SpecialAbilityUICursor : RepresentationCursor
{
    [SerializeField] public Color colorSelected;
    [SerializeField] public Color colorHint;
    [SerializeField] public Color colorUnselected;
    public SpecialAbility SpecialAbility() => RepresentedObject as SpecialAbility;
    /// <summary>
    /// The checks run in order: the null check on Combatant comes before the cast to IHasSquad, and
    /// the sequence check runs last.
    /// </summary>
    public override bool IsVisible() => SpecialAbility() 
    && SpecialAbility().Combatant != null 
    && !(SpecialAbility().Combatant as IHasSquad).IsEnemy()
    && SpecialAbility().CanBeSelectedForExecution(BasicManager<SequenceQueue>.instance.CurrentSequence);

    public override void Start()
    {
        base.Start();
        BasicManager<BattleManager>.instance.CurrentTurnChanged.AddListener(RefreshVisibility);
        BasicManager<SequenceQueue>.instance.AbilityQueryChanged.AddListener(RefreshVisibility);

        // Tutorial hooks are added only when a tutorial manager exists. The colour hook on
        // AbilityQueryChanged sits inside this block, so outside a tutorial only selection changes
        // recolour the cursor.
        if (BasicManager<TutorialManager>.IsInstanceValid)
        {
            BasicManager<TutorialManager>.instance.tutorialChanged.AddListener(RefreshVisibility);
            BasicManager<TutorialManager>.instance.tutorialChanged.AddListener(RefreshColor);
            BasicManager<SequenceQueue>.instance.AbilityQueryChanged.AddListener(RefreshColor);
        }

        // Only rack-fire abilities depend on rack wiring; if the rack is absent, no wiring
        // listener is added.
        if (SpecialAbility() is SpecialAbilityModularRackFire fireAbility)
        {
            fireAbility.ModuleRack()?.wiringConfig.rackWiringChanged.AddListener(RefreshVisibility);
        }

        SpecialAbility().RepresentationConfig.SelectionChanged.AddListener(RefreshColor);
        // The colour is applied once here so the cursor reflects the current state before any
        // event fires.
        RefreshColor();
    }

    protected override void RefreshColor()
    {
        // Selection takes priority over the hint: any running tween is killed and the colour snaps
        // instantly, with a duration of 0.
        if (RepresentedObject.RepresentationConfig.IsSelected)
        {
            _spriteRenderer.DOKill();
            _spriteRenderer.DOColor(colorSelected, 0f);
            return;
        }

        // The hint pulses only while a tutorial exists, the backpack window has not yet been
        // opened, and the cursor would be visible. It snaps to the unselected colour, then yoyos
        // to the hint colour over 0.7 s, looping endlessly (-1).
        if (BasicManager<TutorialManager>.IsInstanceValid
        && !BasicManager<TutorialManager>.instance.HasOpenedWindowBackpack
        && IsVisible())
        {
            _spriteRenderer.DOColor(colorUnselected, 0f);
            _spriteRenderer.DOColor(colorHint, 0.7f).SetLoops(-1, LoopType.Yoyo);
        }
        else
        {
            // Killing tweens here stops a running hint pulse before the colour is reset to
            // unselected.
            _spriteRenderer.DOKill();
            _spriteRenderer.DOColor(colorUnselected, 0f);
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // Tweens are killed so no looping colour tween keeps targeting this renderer after
        // destruction.
        _spriteRenderer.DOKill();
        if (BasicManager<BattleManager>.IsInstanceValid)
        {
            BasicManager<BattleManager>.instance.CurrentTurnChanged.RemoveListener(RefreshVisibility);
        }
        if (BasicManager<SequenceQueue>.IsInstanceValid)
        {
            BasicManager<SequenceQueue>.instance.AbilityQueryChanged.RemoveListener(RefreshVisibility);
        }
        if (BasicManager<TutorialManager>.IsInstanceValid)
        {
            BasicManager<TutorialManager>.instance.tutorialChanged.RemoveListener(RefreshVisibility);
            BasicManager<TutorialManager>.instance.tutorialChanged.RemoveListener(RefreshColor);
            BasicManager<SequenceQueue>.instance.AbilityQueryChanged.RemoveListener(RefreshColor);
        }
        if (SpecialAbility() is SpecialAbilityModularRackFire fireAbility)
        {
            fireAbility.ModuleRack()?.wiringConfig.rackWiringChanged.RemoveListener(RefreshVisibility);
        }

        // Null-conditional access lets teardown proceed when the ability or its config is already
        // gone.
        SpecialAbility()?.RepresentationConfig?.SelectionChanged.RemoveListener(RefreshColor);
    }
}
