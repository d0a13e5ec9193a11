/*
 * Tints a turn portrait to show the state of its combatant: dead, taking damage or healing,
 * receiving charge, being a target candidate, highlighted or muted. RefreshColor picks the first
 * matching state in a fixed priority order. It runs on start and on selection, sequence, charge,
 * HP, death and power events, and OnDestroy unsubscribes all of them again. The combatant and its
 * turn are read through the superordinate representation.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;

public class TurnUIIconPortraitColor : IconSpecificity, ISubordinateUI
{
    [FormerlySerializedAs("superordinateRepresentation")]
    [SerializeField]
    private BasicVisual _superordinateRepresentation;

    public IRepresentation SuperordinateRepresentation
    {
        get
        {
            return _superordinateRepresentation as IRepresentation;
        }
    }

    public IRepresentable RepresentedObject
    {
        get
        {
            return SuperordinateRepresentation.RepresentedObject;
        }
    }

    public ICombatant Combatant
    {
        get { return RepresentedObject as ICombatant; }
    }

    public TurnUI TurnUI
    {
        get { return SuperordinateRepresentation as TurnUI; }
    }

    /// <summary>
    /// Field values here are defaults for new components; values serialized in the inspector take
    /// precedence.
    /// </summary>
    [SerializeField]
    private Color _colorReceivingDamage = new Color(1f, 0.5f, 0.5f, 1f);

    [SerializeField]
    private Color _colorReceivingHealing = new Color(0.5f, 1f, 0.5f, 1f);

    [SerializeField]
    private Color _colorReceivingPositiveCharge = new Color(0.5f, 1f, 1f, 1f);

    [SerializeField]
    private Color _colorReceivingNegativeCharge = new Color(1f, 1f, 0.5f, 1f);

    [SerializeField]
    private Color _colorHighlighted = new Color(1f, 1f, 1f, 1f);

    [SerializeField]
    private Color _colorMuted = new Color(0.8f, 0.8f, 0.8f, 1f);

    [SerializeField]
    private Color _colorTargetQueryHover = new Color(0.7f, 1f, 0.9f, 1f);

    [SerializeField]
    private Color _colorTargetQuery = new Color(0.5f, 1f, 0.7f, 1f);

    [SerializeField]
    private Color _colorDead = new Color(0.4f, 0.4f, 0.4f, 1f);

    /// <summary>
    /// True when the turn is current or the combatant is a target of the current infliction, but
    /// never while the turn-order-changed info sequence runs; comparing with true also covers
    /// combatants that are not inflictable.
    /// </summary>
    protected bool IsHighlighted
    {
        get
        {
            if (!(BasicManager<SequenceQueue>.instance.CurrentSequence is InfoSequenceTurnOrderChanged) && (TurnUI.Turn.IsCurrentTurn || (Combatant as IInflictable)?.InflictionConfig.IsTargetOfCurrentInfliction() == true))
            {
                return true;
            }

            return false;
        }
    }

    public override void Start()
    {
        base.Start();

        SuperordinateRepresentation.RepresentationConfig.SelectionChanged.AddListener(RefreshColor);
        BasicManager<SequenceQueue>.instance.SequenceChanged.AddListener(RefreshColor);

        // Each event is wired only when the combatant has the matching config, and OnDestroy
        // repeats the same checks before unsubscribing.
        if (Combatant is IHasChargeConfig hasChargeConfig)
        {
            hasChargeConfig.ChargeConfig.ChargeInflictionChanged.AddListener(RefreshColor);
        }

        if (Combatant is IHasHPConfig hasHPConfig)
        {
            hasHPConfig.HPConfig.HPInflictionChanged.AddListener(RefreshColor);
            hasHPConfig.HPConfig.DeathStateChanged += RefreshColor;
        }

        if (Combatant is IHasPowerConfig hasPowerConfig)
        {
            hasPowerConfig.PowerConfig.PowerInflictionChanged.AddListener(RefreshColor);
            hasPowerConfig.PowerConfig.PowerValueChanged.AddListener(RefreshColor);
        }
        RefreshColor();
    }

    private void RefreshColor()
    {
        // Order matters: death wins over everything, then HP change, then charge, then targeting,
        // then highlight or selection. For example, a living combatant with
        // CurrentlyReceivingDamageHealing of -4 shows the damage color even while selected;
        // positive values show healing.
        if (Combatant is IHasHPConfig hasHPConfig && hasHPConfig.HPConfig.IsDead)
        {
            _icon.image.color = _colorDead;
        }
        else if (Combatant is IHasHPConfig hasHPConfig2 && hasHPConfig2.HPConfig.CurrentlyReceivingDamageHealing > 0)
        {
            _icon.image.color = _colorReceivingHealing;
        }
        else if (Combatant is IHasHPConfig hasHPConfig3 && hasHPConfig3.HPConfig.CurrentlyReceivingDamageHealing < 0)
        {
            _icon.image.color = _colorReceivingDamage;
        }
        else if (Combatant is IHasChargeConfig hasChargeConfig && hasChargeConfig.ChargeConfig.CurrentlyReceivingCharge > 0)
        {
            _icon.image.color = _colorReceivingPositiveCharge;
        }
        else if (Combatant is IHasChargeConfig hasChargeConfig2 && hasChargeConfig2.ChargeConfig.CurrentlyReceivingCharge < 0)
        {
            _icon.image.color = _colorReceivingNegativeCharge;
        }
        else if (Combatant is ITargetable targetable && targetable.IsPossibleTargetOfTargetQuery())
        {
            if (SuperordinateRepresentation.RepresentationConfig.IsSelected)
            {
                _icon.image.color = _colorTargetQueryHover;
            }
            else
            {
                _icon.image.color = _colorTargetQuery;
            }
        }
        else if (IsHighlighted || SuperordinateRepresentation.RepresentationConfig.IsSelected)
        {
            _icon.image.color = _colorHighlighted;
        }
        else
        {
            _icon.image.color = _colorMuted;
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        SuperordinateRepresentation.RepresentationConfig.SelectionChanged.RemoveListener(RefreshColor);
        // SequenceQueue may already be gone during teardown, so its listener is removed only when
        // the instance is valid.
        if (BasicManager<SequenceQueue>.IsInstanceValid)
        {
            BasicManager<SequenceQueue>.instance?.SequenceChanged.RemoveListener(RefreshColor);
        }

        if (Combatant is IHasChargeConfig hasChargeConfig)
        {
            hasChargeConfig.ChargeConfig.ChargeInflictionChanged.RemoveListener(RefreshColor);
        }

        if (Combatant is IHasHPConfig hasHPConfig)
        {
            hasHPConfig.HPConfig.HPInflictionChanged.RemoveListener(RefreshColor);
            hasHPConfig.HPConfig.DeathStateChanged -= RefreshColor;
        }

        if (Combatant is IHasPowerConfig hasPowerConfig)
        {
            hasPowerConfig.PowerConfig.PowerInflictionChanged.RemoveListener(RefreshColor);
            hasPowerConfig.PowerConfig.PowerValueChanged.RemoveListener(RefreshColor);
        }
    }
}
