/*
 * Places a combatant's portrait icon on the timeline segment that matches how far its projected
 * turn lies from the battle's current time. The combatant and turn come from the superordinate
 * TurnUI. The icon is visible for the current turn, or when the combatant has a charge config and
 * its infliction projection predicts incoming grav inflictions. RefreshPosition recomputes the
 * distance with those projected charges and reparents the icon. It runs at Start and whenever the
 * current turn, the projection time, or the projected targeted or non-targeted inflictions change,
 * and visibility is refreshed on those same events.
 */
using System.Collections.Generic;
using System.Linq;
using Artees.UnitySpriteOutlineAndGlow;
using Cinemachine;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class TurnUIIconProjection : IconSpecificity, ISubordinateUI
{
    [FormerlySerializedAs("superordinateRepresentation")] [SerializeField] private BasicVisual _superordinateRepresentation;
    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;
    /// <summary>
    /// Turn reads through this cast, so the superordinate representation has to be a TurnUI.
    /// </summary>
    public TurnUI TurnUI => SuperordinateRepresentation as TurnUI;
    public BattleTurn Turn => TurnUI.Turn;
    public ICombatant Combatant => RepresentedObject as ICombatant;

    public override bool IsVisible
    {
        get
        {
            // The current turn's icon is always shown, whatever the projection says.
            if(Turn.IsCurrentTurn) return true;
            // Only combatants with a charge config can show an icon for a turn that is not
            // current; it then appears when at least one incoming grav infliction is projected.
            if(Combatant is IHasChargeConfig)
            {
                IInflictable inflictable = Combatant as IInflictable;
                if (inflictable != null && inflictable.InflictionConfig.projection)
                {return inflictable.InflictionConfig.projection.GetProjectedIncomingGravInflictionsOntoCombatant(true).Count() > 0;}
            }
            return false;
        }
    }
    
    public override void Start()
    {
        base.Start();
        BasicManager<BattleManager>.instance.CurrentTurnChanged.AddListener(_icon.RefreshVisibility);
        BasicManager<BattleManager>.instance.CurrentTurnChanged.AddListener(RefreshPosition);
        Combatant.TurnSystem.projectionConfig.ProjectionTimeChanged += _icon.RefreshVisibility;
        Combatant.TurnSystem.projectionConfig.ProjectionTimeChanged += RefreshPosition;
        BasicManager<InflictionProjectionManager>.instance.ProjectedTargetedInflictionChanged += _icon.RefreshVisibility;
        BasicManager<InflictionProjectionManager>.instance.ProjectedTargetedInflictionChanged += RefreshPosition;
        BasicManager<InflictionProjectionManager>.instance.ProjectedNonTargetedInflictionsChanged += _icon.RefreshVisibility;
        BasicManager<InflictionProjectionManager>.instance.ProjectedNonTargetedInflictionsChanged += RefreshPosition;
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
        IEnumerable<InflictionCharge> _projectedCharges = null;
        if(Combatant != null)
        {
            IInflictable inflictable = Combatant as IInflictable;
            if (inflictable != null && inflictable.InflictionConfig.projection)
            {_projectedCharges = inflictable.InflictionConfig.projection.GetProjectedIncomingGravInflictionsOntoCombatant(true);}
        }
        // Turn time includes the projected charges (null when the combatant has no projection);
        // subtracting the timeline's current time gives the index of the segment used below.
        int distanceToCurrentTime = Turn.TimeData.Time(true, true, _projectedCharges) - BasicManager<BattleManager>.instance.timeline.CurrentTime;
        // Example: a turn at time 15 with current time 10 gives 5 and lands on segments[5]; 0 or
        // less uses the first segment, and more than 12 the last.
        if(distanceToCurrentTime <= 0){this.transform.SetParent(Combatant.TurnSystem.Timeline.segments.First().transform);}
        else if(distanceToCurrentTime > 12) {this.transform.SetParent(Combatant.TurnSystem.Timeline.segments.Last().transform);}
        else{this.transform.SetParent(Combatant.TurnSystem.Timeline.segments[distanceToCurrentTime].transform);}
        // Resets the local transform after reparenting so the icon sits at the segment's origin
        // with unit scale and no rotation.
        this.transform.localPosition = Vector3.zero;
        this.transform.localScale = Vector3.one;
        this.transform.localRotation = Quaternion.Euler(Vector3.zero);
    }
    
    public override void OnDestroy()
    {
        base.OnDestroy();
        if (BasicManager<BattleManager>.IsInstanceValid)
        {
            BasicManager<BattleManager>.instance.CurrentTurnChanged.RemoveListener(_icon.RefreshVisibility);
            BasicManager<BattleManager>.instance.CurrentTurnChanged.RemoveListener(RefreshPosition);
        }

        if (BasicManager<InflictionProjectionManager>.IsInstanceValid)
        {
            BasicManager<InflictionProjectionManager>.instance.ProjectedTargetedInflictionChanged -= _icon.RefreshVisibility;
            BasicManager<InflictionProjectionManager>.instance.ProjectedTargetedInflictionChanged -= RefreshPosition;
            BasicManager<InflictionProjectionManager>.instance.ProjectedNonTargetedInflictionsChanged -= _icon.RefreshVisibility;
            BasicManager<InflictionProjectionManager>.instance.ProjectedNonTargetedInflictionsChanged -= RefreshPosition;
        }
        if (Combatant.TurnSystem != null)
        {
            Combatant.TurnSystem.projectionConfig.ProjectionTimeChanged -= _icon.RefreshVisibility;
            Combatant.TurnSystem.projectionConfig.ProjectionTimeChanged -= RefreshPosition;
        }
    }
}
