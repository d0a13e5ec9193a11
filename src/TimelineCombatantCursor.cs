/*
 * Shows a colored cursor on the timeline while its combatant holds screen focus. Turn changes,
 * ability-query changes, target-query changes and focus changes all call RefreshIcon. RefreshIcon
 * re-evaluates visibility and then recolors the icon. OnDestroy removes each hook only where its
 * owner is still valid.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Serialization;

public class TimelineCombatantCursor : IconSpecificity, ISubordinateUI
{
    [FormerlySerializedAs("representation"), SerializeField] 
    private BasicVisual _superordinateRepresentation;
    
    [Header("Colors")]
    [SerializeField] private Color colorPrompt;
    [SerializeField] private Color colorSelected;
    [SerializeField] private Color colorHover;

    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;
    private ICombatant Combatant => RepresentedObject as ICombatant;

    public override bool IsVisible => ModularScreen.instance.focusConfig.Focusing == Combatant;

    /// <summary>
    /// Prompt wins over focus: a focused ally whose turn awaits an unanswered query gets
    /// colorPrompt. The focus test matches IsVisible, so colorHover is reached only when that test
    /// fails.
    /// </summary>
    private Color GetColor()
    {
        if (IsPrompt())
            return colorPrompt;
        if (ModularScreen.instance.focusConfig.Focusing == Combatant)
            return colorSelected;
        return colorHover;
    }

    public bool IsPrompt()
    {
        // Only a combatant that implements IHasSquad, is not an enemy and is mid-turn can prompt.
        // An enemy's turn or a combatant without a squad yields false.
        if (Combatant.TurnSystem.IsOnTheGo && Combatant is IHasSquad && !(Combatant as IHasSquad).IsEnemy() && BasicManager<SequenceQueue>.instance.CurrentSequence)
            return BasicManager<SequenceQueue>.instance.CurrentSequence is QueryAbilitySequence && !(BasicManager<SequenceQueue>.instance.CurrentSequence as QueryAbilitySequence).HasSelected
                   || BasicManager<SequenceQueue>.instance.CurrentSequence is QueryTargetCombatant && !(BasicManager<SequenceQueue>.instance.CurrentSequence as QueryTargetCombatant).HasSelected;

        return false;
    }

    public override void Start()
    {
        base.Start();
        BasicManager<BattleManager>.instance.CurrentTurnChanged.AddListener(RefreshIcon);
        BasicManager<SequenceQueue>.instance.AbilityQueryChanged.AddListener(RefreshIcon);
        BasicManager<SequenceQueue>.instance.TargetQueryChanged.AddListener(RefreshIcon);
        ModularScreen.instance.focusConfig.FocusChanged += RefreshIcon;
    }

    private void RefreshIcon()
    {
        _icon.RefreshVisibility();
        RefreshColor();
    }
    
    public virtual void RefreshColor()
    {
        _icon.image.color = GetColor();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (BasicManager<BattleManager>.IsInstanceValid)
            BasicManager<BattleManager>.instance.CurrentTurnChanged.RemoveListener(RefreshIcon);

        if (BasicManager<SequenceQueue>.IsInstanceValid)
        {
            BasicManager<SequenceQueue>.instance?.AbilityQueryChanged.RemoveListener(RefreshIcon);
            BasicManager<SequenceQueue>.instance?.TargetQueryChanged.RemoveListener(RefreshIcon);
        }
            
        if (ModularScreen.instance)
            ModularScreen.instance.focusConfig.FocusChanged -= RefreshIcon;
    }
}
