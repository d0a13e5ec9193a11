/*
 * Drives a timeline icon that appears only while its combatant's turn is in progress and shows
 * that combatant's portrait. Start sets the sprite once. It also hooks the icon's visibility
 * refresh to turn changes and focus changes, so IsVisible is re-read on each. OnDestroy removes
 * both hooks and skips any whose owner is no longer available.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class CombatantTimelineTurnIndicator : IconSpecificity, ISubordinateUI
{
    [FormerlySerializedAs("representation")] [SerializeField]
    private BasicVisual _superordinateRepresentation;

    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;
    private ICombatant Combatant => RepresentedObject as ICombatant;

    public override bool IsVisible => Combatant.TurnSystem.IsOnTheGo;

    public bool IsPrompt()
    {
        // Because | binds tighter than &&, the two type tests form one operand. The result is true
        // only during this combatant's turn, with a current sequence present that is an ability
        // query or a target query.
        return Combatant.TurnSystem.IsOnTheGo && BasicManager<SequenceQueue>.instance.CurrentSequence 
                                              && BasicManager<SequenceQueue>.instance.CurrentSequence is QueryAbilitySequence | BasicManager<SequenceQueue>.instance.CurrentSequence is QueryTargetCombatant;
    }

    public override void Start()
    {
        base.Start();
        BasicManager<BattleManager>.instance.CurrentTurnChanged.AddListener(_icon.RefreshVisibility);
        ModularScreen.instance.focusConfig.FocusChanged += _icon.RefreshVisibility;
        SetSprite();
    }
    private void SetSprite()
    {
        // Without a portrait the sprite is left as it was, and the warning names the combatant
        // with this component as context.
        if (Combatant.CombatantConfiguration.SpritePortrait != null)
            _icon.image.sprite = Combatant.CombatantConfiguration.SpritePortrait;
        else Debug.LogWarning("No sprite portrait found for combatant " + Combatant.CombatantConfiguration.Name, this);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (BasicManager<BattleManager>.IsInstanceValid)
            BasicManager<BattleManager>.instance.CurrentTurnChanged.RemoveListener(_icon.RefreshVisibility);
        if (ModularScreen.instance)
            ModularScreen.instance.focusConfig.FocusChanged -= _icon.RefreshVisibility;
    }
}
