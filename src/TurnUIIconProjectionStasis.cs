/*
 * Shows a combatant's portrait on its timeline at the point where a stasis status effect ends, and
 * only while that effect is present. DistanceToCurrentTime adds the effect's remaining duration to
 * the projected turn time, or subtracts it while the battle sequence reports time ticking
 * backwards, then subtracts the current time. RefreshPosition maps that distance to a timeline
 * segment. Position is refreshed at Start and on time changes, time direction changes, projection
 * time changes and status changes; status changes also refresh visibility.
 */
using System.Collections.Generic;
using System.Linq;
using Artees.UnitySpriteOutlineAndGlow;
using Cinemachine;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class TurnUIIconProjectionStasis : IconSpecificity, ISubordinateUI
{
    [FormerlySerializedAs("superordinateRepresentation")] [SerializeField] private BasicVisual _superordinateRepresentation;
    [SerializeField] private StatusEffectConfig _statusEffectStasis;
    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;
    public TurnUI TurnUI => SuperordinateRepresentation as TurnUI;
    public ICombatant Combatant => RepresentedObject as ICombatant;

    public override bool IsVisible
    {
        get
        {
            IHasStatusEffects combatMember = Combatant as IHasStatusEffects;
            return combatMember != null && combatMember.StatusEffectBucket.HasStatusEffect(_statusEffectStasis, false);
        }
    }
    
    public int DistanceToCurrentTime()
    {
        // Returns 0 without stasis, so the effect is only looked up below once HasStatusEffect has
        // reported it, and a hidden icon sits on the first segment.
        if(!IsVisible) return 0;
        IEnumerable<InflictionCharge> _projectedCharges = null;
        if(Combatant != null)
        {
            IInflictable inflictable = Combatant as IInflictable;
            if (inflictable != null && inflictable.InflictionConfig.projection)
            {_projectedCharges = inflictable.InflictionConfig.projection.GetProjectedIncomingGravInflictionsOntoCombatant(true);}
        }
        // A missing battle sequence counts as forward time.
        if (BasicManager<BattleManager>.instance.CurrentBattleSequence && BasicManager<BattleManager>.instance.CurrentBattleSequence.IsTimeTickingBackwards())
        { // Time is going backwards 
            // Example backwards: turn time 20, remaining duration 3, current time 15 gives 20 - 3
            // - 15 = 2.
            return TurnUI.Turn.TimeData.Time(true, true, _projectedCharges) - (Combatant as IHasStatusEffects).StatusEffectBucket.GetStatusEffect(_statusEffectStasis).DurationConfig.RemainingDuration - BasicManager<BattleManager>.instance.timeline.CurrentTime;
        }
        else
        { // Normal operation
            // Example forwards: turn time 10, remaining duration 3, current time 8 gives 10 + 3 -
            // 8 = 5, so the icon goes to segments[5].
            return TurnUI.Turn.TimeData.Time(true, true, _projectedCharges) + (Combatant as IHasStatusEffects).StatusEffectBucket.GetStatusEffect(_statusEffectStasis).DurationConfig.RemainingDuration - BasicManager<BattleManager>.instance.timeline.CurrentTime;
        }
    }
    
    public override void Start()
    {
        base.Start();
        BasicManager<BattleManager>.instance.timeline.TimeDirectionChanged.AddListener(RefreshPosition);
        Combatant.TurnSystem.projectionConfig.ProjectionTimeChanged += RefreshPosition;
        if (Combatant is IHasStatusEffects combatMember)
        {
            // Status changes drive both visibility and position, since gaining or losing stasis
            // changes both.
            combatMember.StatusEffectBucket.statusChanged.AddListener(_icon.RefreshVisibility);
            combatMember.StatusEffectBucket.statusChanged.AddListener(RefreshPosition);
        }
        BasicManager<BattleManager>.instance.timeline.TimeChanged += RefreshPosition;
        RefreshPosition();
        SetSprite();
    }
    
    protected void SetSprite()
    {
        if(SuperordinateRepresentation?.RepresentedObject != null && Combatant.CombatantConfiguration.SpritePortrait)
        {
            _icon.image.sprite = Combatant.CombatantConfiguration.SpritePortrait;
            return;
        }
        _icon.image.sprite = null;
    }
    protected void RefreshPosition()
    {
        // DistanceToCurrentTime is evaluated up to three times here, each time reading the
        // projection, effect and time again; more than 12 uses the last segment.
        if(DistanceToCurrentTime() <= 0){this.transform.SetParent(Combatant.TurnSystem.Timeline.segments.First().transform);}
        else if(DistanceToCurrentTime() > 12) {this.transform.SetParent(Combatant.TurnSystem.Timeline.segments.Last().transform);}
        else{this.transform.SetParent(Combatant.TurnSystem.Timeline.segments[DistanceToCurrentTime()].transform);}
        // Resets the local transform so the icon sits at the segment's origin with unit scale and
        // no rotation.
        this.transform.localPosition = Vector3.zero;
        this.transform.localScale = Vector3.one;
        this.transform.localRotation = Quaternion.Euler(Vector3.zero);
    }
    
    public override void OnDestroy()
    {
        base.OnDestroy();
        if (Combatant.TurnSystem != null)
        {
            Combatant.TurnSystem.projectionConfig.ProjectionTimeChanged -= RefreshPosition;
        }
        if (Combatant is IHasStatusEffects combatMember)
        {
            combatMember.StatusEffectBucket.statusChanged.RemoveListener(_icon.RefreshVisibility);
            combatMember.StatusEffectBucket.statusChanged.RemoveListener(RefreshPosition);
        }
        if (BasicManager<BattleManager>.IsInstanceValid)
        {
            BasicManager<BattleManager>.instance.timeline.TimeChanged -= RefreshPosition;
            BasicManager<BattleManager>.instance.timeline.TimeDirectionChanged.RemoveListener(RefreshPosition);
        }
    }
}
