/*
 * Colors a combatant's short-name label on the timeline header bright or muted. Start hooks
 * RefreshColor to target-query, ability-query, turn, focus and selection changes and applies it
 * once. OnDestroy unhooks each one where its owner is still present.
 */
using UnityEngine;

public class TimelineCombatantHeaderBackgroundNamefield : LocalizedDisplaySpecificityEntityShortName
{
    [SerializeField] private Color _colorBright;
    [SerializeField] private Color _colorMuted;
    
    private ICombatant Combatant => RepresentedObject as ICombatant;

    private ITargetable Targetable => Combatant as ITargetable;

    /// <summary>
    /// Bright under the same conditions as the header background's bright shade, or when the
    /// combatant is a possible target of the current target query. For example, an unfocused,
    /// unselected combatant that is off its turn is bright only while it can be targeted.
    /// </summary>
    private bool IsBright()
    {
        return Combatant.RepresentationConfig.IsSelected || Combatant.TurnSystem.IsOnTheGo || ModularScreen.instance.focusConfig.Focusing == Combatant
                                                          || Combatant is ITargetable && (Combatant as ITargetable).IsPossibleTargetOfTargetQuery();
    }

    public override void Start()
    {
        base.Start();
        BasicManager<SequenceQueue>.instance.TargetQueryChanged.AddListener(RefreshColor);
        BasicManager<SequenceQueue>.instance.AbilityQueryChanged.AddListener(RefreshColor);
        BasicManager<BattleManager>.instance.CurrentTurnChanged.AddListener(RefreshColor);
        ModularScreen.instance.focusConfig.FocusChanged += RefreshColor;
        SuperordinateRepresentation.RepresentationConfig.SelectionChanged.AddListener(RefreshColor);
        RefreshColor();
    }

    private void RefreshColor()
    {
        // Writes only the inherited localized display's text color; the text itself is untouched.
        if(IsBright())
            _localizedDisplay.display.color = _colorBright;
        else
            _localizedDisplay.display.color = _colorMuted;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (BasicManager<SequenceQueue>.IsInstanceValid)
        {
            BasicManager<SequenceQueue>.instance.TargetQueryChanged.RemoveListener(RefreshColor);
            BasicManager<SequenceQueue>.instance.AbilityQueryChanged.RemoveListener(RefreshColor);
        }

        if (BasicManager<BattleManager>.IsInstanceValid)
            BasicManager<BattleManager>.instance.CurrentTurnChanged.RemoveListener(RefreshColor);
        
        if (ModularScreen.instance)
            ModularScreen.instance.focusConfig.FocusChanged -= RefreshColor;
        
        SuperordinateRepresentation?.RepresentationConfig?.SelectionChanged.RemoveListener(RefreshColor);
    }
}
