/*
 * Shows a selection cursor on a skill only when that skill can be chosen right now, and mirrors
 * the selection state into an animator. Visibility is rechecked on turn changes and ability-query
 * changes. The animator's isMouseOver follows SelectionChanged on the parent representation.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class SkillUICursor : UIElement, ISubordinateUI, IHasAnimator
{
    /// <summary>
    /// Keeps values that were saved under the old field name.
    /// </summary>
    [FormerlySerializedAs("superordinateRepresentation")]
    [SerializeField]
    private BasicVisual _superordinateRepresentation;

    [SerializeField]
    private Animator animator;

    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;

    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;

    public Skill Skill => RepresentedObject as Skill;

    public Animator Animator => animator;

    /// <summary>
    /// Visible only if the skill's combatant is taking its turn, is a non-enemy squad member, and
    /// the skill is a SkillActive that can be selected for the current sequence. Every other case,
    /// including non-active skills, returns false.
    /// </summary>
    public override bool IsVisible()
    {
        if (Skill && Skill.Combatant != null && Skill.Combatant.TurnSystem.IsOnTheGo)
        {
            if (Skill.Combatant is IHasSquad && !(Skill.Combatant as IHasSquad).IsEnemy())
            {
                if (Skill is SkillActive skillActive)
                {
                    return skillActive.CanBeSelectedForExecution(BasicManager<SequenceQueue>.instance.CurrentSequence);
                }
            }
        }

        return false;
    }

    public override void Start()
    {
        base.Start();
        SuperordinateRepresentation.RepresentationConfig.SelectionChanged.AddListener(ExchangeValuesWithAnimator);
        BasicManager<BattleManager>.instance.CurrentTurnChanged.AddListener(RefreshVisibility);
        BasicManager<SequenceQueue>.instance.AbilityQueryChanged.AddListener(RefreshVisibility);
        
        if (Animator)
        {
            // Keeps animator parameters and state when the cursor is hidden, so it resumes where
            // it left off.
            Animator.keepAnimatorStateOnDisable = true;
        }
        ExchangeValuesWithAnimator();
    }
    
    public void ExchangeValuesWithAnimator() 
        => Animator.SetBool("isMouseOver", RepresentedObject.RepresentationConfig.IsSelected);

    public override void OnDestroy()
    {
        base.OnDestroy();
        SuperordinateRepresentation.RepresentationConfig.SelectionChanged.RemoveListener(ExchangeValuesWithAnimator);
        // Managers may be destroyed first, so each one is checked before its listener is removed.
        if (BasicManager<BattleManager>.IsInstanceValid)
        {
            BasicManager<BattleManager>.instance.CurrentTurnChanged.RemoveListener(RefreshVisibility);    
        }
        if(BasicManager<SequenceQueue>.IsInstanceValid)
        {
            BasicManager<SequenceQueue>.instance.AbilityQueryChanged.RemoveListener(RefreshVisibility);
        }
    }
}
