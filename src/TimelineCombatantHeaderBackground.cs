/*
 * Paints the header background of a timeline combatant, choosing a sprite by combatant kind and a
 * color by target-query, selection, turn and focus state. The combatant comes from the referenced
 * TimelineCombatant rather than from a superordinate representation. Start hooks both
 * RefreshSprite and RefreshColor to target-query, ability-query, turn, focus and selection events,
 * then runs each once so the initial look matches the current state. OnDestroy unhooks them,
 * guarding each manager and the selection config.
 */
using DG.Tweening;
using UnityEngine;

public class TimelineCombatantHeaderBackground : IconSpecificity
{
    [SerializeField] private TimelineCombatant _timelineCombatant;
    
    [Header("Sprites")]
    [SerializeField] private Sprite _spriteConvex; //player characters and enemies
    [SerializeField] private Sprite _spriteConcave; //summons and relics, which are fundamentally different (no portraits), so ought to be visible at a glance
    
    [Header("Colors")]
    [SerializeField] private Color _colorConvexRegular = new Color(0.23f,0.23f,0.23f,1);
    [SerializeField] private Color _colorConvexBright = new Color(0.35f,0.35f,0.35f,1);
    [SerializeField] private Color _colorConcaveRegular = new Color(0.2f,0.2f,0.2f,1);
    [SerializeField] private Color _colorConcaveBright = new Color(0.24f,0.24f,0.24f,1);
    [SerializeField] private Color _colorTargetRegular = new Color(0.0f,0.3f,0.3f,1f);
    [SerializeField] private Color _colorTargetBright = new Color(0.3f,0.7f,0.7f,1f);
    
    private ICombatant Combatant => _timelineCombatant.Combatant;

    /// <summary>
    /// Checks run in priority order, so a possible target of the current target query gets the
    /// target pair even if it is a PlayerCharacter or Enemy. Only after that does kind pick convex
    /// or concave. For example, an Enemy that is targetable and selected returns
    /// _colorTargetBright, while a non-targetable Enemy that is merely on its turn returns
    /// _colorConvexBright.
    /// </summary>
    private Color GetColor()
    {
        if(Combatant is ITargetable && (Combatant as ITargetable).IsPossibleTargetOfTargetQuery())
        {
            if(Combatant.RepresentationConfig.IsSelected)
                return _colorTargetBright;
            else
                return _colorTargetRegular;
        }
        if(Combatant is PlayerCharacter || Combatant is Enemy)
        {
            // Any one of selection, an active turn or screen focus is enough for the bright shade.
            if(Combatant.RepresentationConfig.IsSelected || Combatant.TurnSystem.IsOnTheGo || ModularScreen.instance.focusConfig.Focusing == Combatant)
                return _colorConvexBright;
            else
                return _colorConvexRegular;
        }
        
        // Reached for every combatant that is neither a PlayerCharacter nor an Enemy and is not a
        // current target candidate.
        if(Combatant.RepresentationConfig.IsSelected || Combatant.TurnSystem.IsOnTheGo || ModularScreen.instance.focusConfig.Focusing == Combatant)
            return _colorConcaveBright;
        else
            return _colorConcaveRegular;
    }

    public override void Start()
    {
        base.Start();
        BasicManager<SequenceQueue>.instance.TargetQueryChanged.AddListener(RefreshSprite);
        BasicManager<SequenceQueue>.instance.TargetQueryChanged.AddListener(RefreshColor);
        BasicManager<SequenceQueue>.instance.AbilityQueryChanged.AddListener(RefreshSprite);
        BasicManager<SequenceQueue>.instance.AbilityQueryChanged.AddListener(RefreshColor);
        BasicManager<BattleManager>.instance.CurrentTurnChanged.AddListener(RefreshSprite);
        BasicManager<BattleManager>.instance.CurrentTurnChanged.AddListener(RefreshColor);
        ModularScreen.instance.focusConfig.FocusChanged += RefreshSprite;
        ModularScreen.instance.focusConfig.FocusChanged += RefreshColor;
        _timelineCombatant.RepresentationConfig.SelectionChanged.AddListener(RefreshSprite);
        _timelineCombatant.RepresentationConfig.SelectionChanged.AddListener(RefreshColor);
        RefreshSprite();
        RefreshColor();
    }

    private void RefreshSprite()
    {
        // The sprite depends only on the combatant's type, the same split GetColor uses between
        // convex and concave colors.
        if(Combatant is PlayerCharacter || Combatant is Enemy)
            _icon.image.sprite = _spriteConvex;
        else
            _icon.image.sprite = _spriteConcave;
    }
    
    private void RefreshColor()
    {
        _icon.image.color = GetColor();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (BasicManager<SequenceQueue>.IsInstanceValid)
        {
            BasicManager<SequenceQueue>.instance.TargetQueryChanged.RemoveListener(RefreshSprite);
            BasicManager<SequenceQueue>.instance.TargetQueryChanged.RemoveListener(RefreshColor);
            BasicManager<SequenceQueue>.instance.AbilityQueryChanged.RemoveListener(RefreshSprite);
            BasicManager<SequenceQueue>.instance.AbilityQueryChanged.RemoveListener(RefreshColor);
        }

        if (BasicManager<BattleManager>.IsInstanceValid)
        {
            BasicManager<BattleManager>.instance.CurrentTurnChanged.RemoveListener(RefreshSprite);
            BasicManager<BattleManager>.instance.CurrentTurnChanged.RemoveListener(RefreshColor);
        }
        if (ModularScreen.instance)
        {
            ModularScreen.instance.focusConfig.FocusChanged -= RefreshSprite;
            ModularScreen.instance.focusConfig.FocusChanged -= RefreshColor;
        }
        // The null-conditional lets teardown proceed when the TimelineCombatant no longer has a
        // representation config.
        _timelineCombatant.RepresentationConfig?.SelectionChanged.RemoveListener(RefreshSprite);
        _timelineCombatant.RepresentationConfig?.SelectionChanged.RemoveListener(RefreshColor);
    }
}
