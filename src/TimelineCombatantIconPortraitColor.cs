/*
 * Tints a combatant's timeline portrait to reflect its state, from death through incoming damage,
 * healing and charge to target queries, turn highlight and selection. Start hooks RefreshColor to
 * selection and sequence changes. Depending on which interfaces the combatant implements, it also
 * hooks charge, HP, death, power and status-effect events, then applies the color once. OnDestroy
 * removes the same hooks under the same interface checks. RefreshColor stops at the first matching
 * rule, so its order decides which state shows when several apply.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class TimelineCombatantIconPortraitColor : IconSpecificity, ISubordinateUI
{
    [FormerlySerializedAs("superordinateRepresentation")] [SerializeField]
    private BasicVisual _superordinateRepresentation;

    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;

    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;

    public ICombatant Combatant => RepresentedObject as ICombatant;

    protected bool IsHighlighted
    {
        get
        {
            // There is no highlight while the turn-order-changed info sequence is current.
            // Otherwise the two returns amount to this: highlighted when the combatant is
            // mid-turn, or when it is off its turn but a target of the current infliction.
            if (BasicManager<SequenceQueue>.instance.CurrentSequence is not InfoSequenceTurnOrderChanged)
            {
                if (!Combatant.TurnSystem.IsOnTheGo && Combatant is IInflictable && (Combatant as IInflictable).InflictionConfig.IsTargetOfCurrentInfliction())
                    return true;
                return Combatant.TurnSystem.IsOnTheGo;
            }
            return false;
        }
    }
    
    /// <summary>
    /// These initializers are defaults; values saved on the component in the Inspector replace
    /// them.
    /// </summary>
    [SerializeField] private Color _colorReceivingDamage = new Color(1,0.5f, 0.5f, 1);
    [SerializeField] private Color _colorReceivingHealing = new Color(0.5f,1,0.5f,1);
    [SerializeField] private Color _colorReceivingPositiveCharge = new Color(0.5f,1,1,1);
    [SerializeField] private Color _colorReceivingNegativeCharge = new Color(1,1,0.5f,1);
    [SerializeField] private Color _colorHighlighted = new Color(1f, 1f, 1f, 1); //regular white
    [SerializeField] private Color _colorMuted = new Color(0.8f, 0.8f, 0.8f, 1); //slightly darker white
    [SerializeField] private Color _colorTargetQueryHover = new Color(0.7f,1, 0.9f,1);
    [SerializeField] private Color _colorTargetQuery = new Color(0.5f,1, 0.7f,1);
    [SerializeField] private Color _colorDead = new Color(0.4f,0.4f,0.4f,1);

    public override void Start()
    {
        base.Start();
        SuperordinateRepresentation.RepresentationConfig.SelectionChanged.AddListener(RefreshColor);
        // IsHighlighted and the target-query check both depend on the current sequence, so
        // SequenceChanged lets them be re-read whenever it changes.
        BasicManager<SequenceQueue>.instance.SequenceChanged.AddListener(RefreshColor);
        if (Combatant is IHasChargeConfig)
        {
            (Combatant as IHasChargeConfig).ChargeConfig.ChargeInflictionChanged.AddListener(RefreshColor);
            (Combatant as IHasChargeConfig).ChargeConfig.ChargeValueChanged += RefreshColor;
        }
        if (Combatant is IHasHPConfig)
        {
            (Combatant as IHasHPConfig).HPConfig.HPInflictionChanged.AddListener(RefreshColor);
            (Combatant as IHasHPConfig).HPConfig.CurrentHPChanged += RefreshColor;
            (Combatant as IHasHPConfig).HPConfig.DeathStateChanged += RefreshColor;
        }
        if (Combatant is IHasPowerConfig)
        {
            (Combatant as IHasPowerConfig).PowerConfig.PowerInflictionChanged.AddListener(RefreshColor);
            (Combatant as IHasPowerConfig).PowerConfig.PowerValueChanged.AddListener(RefreshColor);
        }
        if (Combatant is IHasStatusEffects)
            (Combatant as IHasStatusEffects).StatusEffectBucket.statusChanged.AddListener(RefreshColor);
        RefreshColor();
    }

    private void RefreshColor()
    {
        //dead always wins
        if(Combatant is IHasHPConfig && (Combatant as IHasHPConfig).HPConfig.IsDead)
        {
            _icon.image.color = _colorDead;
            return;
        }

        //Fleeting colors should win
        if (Combatant is IHasHPConfig && (Combatant as IHasHPConfig).HPConfig.CurrentlyReceivingDamageHealing > 0)
        {
            _icon.image.color = _colorReceivingHealing;
            return;
        }
        // A negative CurrentlyReceivingDamageHealing shows damage, a positive one was already
        // caught above as healing, and zero falls through to charge. For example, -5 gives
        // _colorReceivingDamage even on a selected target candidate.
        if (Combatant is IHasHPConfig && (Combatant as IHasHPConfig).HPConfig.CurrentlyReceivingDamageHealing < 0)
        {
            _icon.image.color = _colorReceivingDamage;
            return;
        }
        // Charge is tested only when no HP change is in progress, and its sign picks the positive
        // or negative charge color.
        if(Combatant is IHasChargeConfig && (Combatant as IHasChargeConfig).ChargeConfig.CurrentlyReceivingCharge > 0)
        {
            _icon.image.color = _colorReceivingPositiveCharge;
            return;
        }
        if(Combatant is IHasChargeConfig && (Combatant as IHasChargeConfig).ChargeConfig.CurrentlyReceivingCharge < 0)
        {
            _icon.image.color = _colorReceivingNegativeCharge;
            return;
        }
        // A target candidate keeps its target colors even when it is also mid-turn or selected,
        // since those rules come later. Selection only switches between the hover and plain target
        // shades.
        if(Combatant is ITargetable && (Combatant as ITargetable).IsPossibleTargetOfTargetQuery())
        {
            if(SuperordinateRepresentation.RepresentationConfig.IsSelected)
                _icon.image.color = _colorTargetQueryHover;
            else
                _icon.image.color = _colorTargetQuery;
            return;
        }
        // A living portrait with no pending change and no target query gets _colorHighlighted when
        // highlighted or selected, and _colorMuted otherwise.
        if (IsHighlighted || SuperordinateRepresentation.RepresentationConfig.IsSelected)
        {
            _icon.image.color = _colorHighlighted;
            return;
        }
        _icon.image.color = _colorMuted;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // The null-conditionals let teardown continue when the representation or its config is
        // already gone.
        SuperordinateRepresentation?.RepresentationConfig?.SelectionChanged.RemoveListener(RefreshColor);
        if (BasicManager<SequenceQueue>.IsInstanceValid)
            BasicManager<SequenceQueue>.instance.SequenceChanged.RemoveListener(RefreshColor);
        if (Combatant is IHasChargeConfig)
        {
            (Combatant as IHasChargeConfig).ChargeConfig?.ChargeInflictionChanged.RemoveListener(RefreshColor);
            (Combatant as IHasChargeConfig).ChargeConfig.ChargeValueChanged -= RefreshColor;
        }
        if(Combatant is IHasHPConfig)
        {
            (Combatant as IHasHPConfig).HPConfig?.HPInflictionChanged.RemoveListener(RefreshColor);
            (Combatant as IHasHPConfig).HPConfig.CurrentHPChanged -= RefreshColor;
            (Combatant as IHasHPConfig).HPConfig.DeathStateChanged -= RefreshColor;
        }
        if (Combatant is IHasPowerConfig)
        {
            (Combatant as IHasPowerConfig).PowerConfig.PowerInflictionChanged.RemoveListener(RefreshColor);
            (Combatant as IHasPowerConfig).PowerConfig.PowerValueChanged.RemoveListener(RefreshColor);
        }
        if (Combatant is IHasStatusEffects)
            (Combatant as IHasStatusEffects).StatusEffectBucket.statusChanged.RemoveListener(RefreshColor);
    }
}
