/*
 * Cursor icon on a combatant's turn in the timeline, showing the combatant's portrait and tinted
 * by its most pressing condition. Its turn, segment and combatant are all read through the
 * superordinate TurnUI it is serialized against. It is visible only for turns fewer than 13 steps
 * ahead that are also the current turn, threatened by one of three global threat evaluators, or in
 * stasis.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class TimelineEventBattleEntityTurnUICursor : BasicIcon, ISubordinateUI
{
    /// <summary>
    /// Each FormerlySerializedAs lets data saved under the old field name load into the renamed
    /// field.
    /// </summary>
    [FormerlySerializedAs("superordinateRepresentation")]

    [SerializeField]
    private BasicVisual _superordinateRepresentation;
    [SerializeField]
    private StatusEffectConfig _statusEffectStasis;

    [SerializeField]
    [FormerlySerializedAs("colorIsCurrentTurn")]
    public Color _colorIsCurrentTurn;

    [SerializeField]
    [FormerlySerializedAs("colorThreatenedByGlobalDamage")]
    public Color _colorThreatenedByGlobalDamage;

    [SerializeField]
    [FormerlySerializedAs("colorThreatenedByGlobalDeceleration")]
    public Color _colorThreatenedByGlobalDeceleration;

    [SerializeField]
    [FormerlySerializedAs("colorThreatenedByGlobalPlasmaDissipation")]
    public Color _colorThreatenedByGlobalPlasmaDissipation;

    [SerializeField]
    [FormerlySerializedAs("colorStasis")]
    public Color _colorStasis;

    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;
    public TurnUI TurnUI => SuperordinateRepresentation as TurnUI;
    public TimelineSegmentCombatant TimelineSegment => TurnUI.TimelineSegment;
    public BattleTurn Turn => TurnUI.Turn;
    public ICombatant Combatant => RepresentedObject as ICombatant;

    /// <summary>
    /// timeDifference is the segment's offset from the current time. A current turn at offset 12
    /// shows, and a segment at offset 13 or more never does.
    /// </summary>
    public override bool IsVisible() => Turn && TimelineSegment && TimelineSegment.timeDifference < 13 && (Turn.IsCurrentTurn || TimelineSegment.threatEvaluatorDamage.IsVisible() || TimelineSegment.threatEvaluatorDeceleration.IsVisible() || TimelineSegment.threatEvaluatorPlasmaDissipation.IsVisible() || HasStasis());

    /// <summary>
    /// False when the combatant holds no status effects or its bucket lacks the stasis config.
    /// </summary>
    private bool HasStasis() => Combatant is IHasStatusEffects statusEffectHolder && statusEffectHolder.StatusEffectBucket.HasStatusEffect(_statusEffectStasis);

    public override void Start()
    {
        base.Start();
        RefreshColor();
        SetSprite();
    }

    private void SetSprite()
    {
        // Falls back to no sprite when there is no represented object or its configuration has no
        // portrait.
        if (RepresentedObject != null && Combatant.CombatantConfiguration.SpritePortrait)
        {
            image.sprite = Combatant.CombatantConfiguration.SpritePortrait;
        }
        else
        {
            image.sprite = null;
        }
    }

    /// <summary>
    /// Priority order is current turn, then damage, deceleration and plasma-dissipation threats,
    /// then stasis, else white. Unlike IsVisible, each threat here also needs its evaluator's
    /// GameObject to be active.
    /// </summary>
    public void RefreshColor()
    {
        if (Turn.IsCurrentTurn)
        {
            image.color = _colorIsCurrentTurn;
        }
        else if (TimelineSegment && TimelineSegment.threatEvaluatorDamage.gameObject.activeSelf && TimelineSegment.threatEvaluatorDamage.IsVisible())
        {
            image.color = _colorThreatenedByGlobalDamage;
        }
        else if (TimelineSegment && TimelineSegment.threatEvaluatorDeceleration.gameObject.activeSelf && TimelineSegment.threatEvaluatorDeceleration.IsVisible())
        {
            image.color = _colorThreatenedByGlobalDeceleration;
        }
        else if (TimelineSegment && TimelineSegment.threatEvaluatorPlasmaDissipation.gameObject.activeSelf && TimelineSegment.threatEvaluatorPlasmaDissipation.IsVisible())
        {
            image.color = _colorThreatenedByGlobalPlasmaDissipation;
        }
        else if (HasStasis())
        {
            image.color = _colorStasis;
        }
        else
        {
            image.color = Color.white;
        }
    }
}
