/*
 * Works out three flags for one segment of a combatant's timeline at its AbsoluteTime. They record
 * whether the segment lies outside the combatant's existence, whether the upcoming turn falls on
 * it, and whether the projected final turn range reaches it. RefreshTurnStatus computes them from
 * the turn system and any projected incoming grav inflictions, then raises RefreshColors. It
 * reruns on projection-time changes and, for combatants with HP, on death-state changes.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class TimelineSegmentCombatant : TimelineSegment
{
    public BasicIcon threatEvaluatorDamage;
    public BasicIcon threatEvaluatorDeceleration;
    public BasicIcon threatEvaluatorPlasmaDissipation;

    [SerializeField] private bool _isBeyondExistence;
    [SerializeField] private bool _hasTurn;
    [SerializeField] private bool _hasFinalProjectedTurn;

    public UnityEvent RefreshThreatMarkers = new();
    public event System.Action RefreshColors;

    public IRepresentable RepresentedObject => timeline.RepresentedObject;
    public ICombatant Combatant => RepresentedObject as ICombatant;
    public CombatantTurnSystem TurnSystem => Combatant.TurnSystem;
    public BattleTurn UpcomingTurn => TurnSystem.UpcomingTurn;
    public bool IsBeyondExistence 
    {
        get => _isBeyondExistence;
        set => _isBeyondExistence = value;
    }
    public bool HasTurn 
    {
        get => _hasTurn;
        set => _hasTurn = value;
    }
    public bool HasFinalProjectedTurn 
    {
        get => _hasFinalProjectedTurn;
        set => _hasFinalProjectedTurn = value;
    }
    protected bool IsActorDead => Combatant is IHasHPConfig hpConfig && hpConfig.HPConfig.IsDead;

    public override void Start()
    {
        base.Start();
        Combatant.TurnSystem.projectionConfig.ProjectionTimeChanged += RefreshTurnStatus;
        if (Combatant is IHasHPConfig)
        {
            (Combatant as IHasHPConfig).HPConfig.DeathStateChanged += RefreshTurnStatus;
        }
        RefreshTurnStatus();
    }

    public void RefreshTurnStatus()
    {
        // Starts as an empty list so the turn-time checks receive a collection. It is replaced
        // only for an inflictable combatant whose projection is present.
        IEnumerable<InflictionCharge> incomingInflictions = new List<InflictionCharge>();
        if(Combatant != null)
        {
            if (Combatant is IInflictable inflictable && inflictable.InflictionConfig.projection)
                incomingInflictions = inflictable.InflictionConfig.projection.GetProjectedIncomingGravInflictionsOntoCombatant(true);
        }
        IsBeyondExistence = IsSegmentBeyondExistence();
        HasTurn = DoesSegmentHaveTurn(incomingInflictions);
        HasFinalProjectedTurn = DoesSegmentHaveFinalProjectedTurn(incomingInflictions);
        // Raised after all three flags are set, so handlers see a fully updated segment.
        RefreshColors?.Invoke();
    }

    private bool IsSegmentBeyondExistence()
    {
        if (IsSegmentBehindFinalTurn())
            return true;
        if (TurnSystem.specificity)
            if (TurnSystem.specificity is CombatantTurnSystemSpecificityStorm)
                return AbsoluteTime < (TurnSystem.specificity as CombatantTurnSystemSpecificityStorm).TotalBeginningOfStorm;
        return false;
    }
    private bool IsSegmentBehindFinalTurn()
    {
        // A segment counts as behind the final turn only when it lies after the upcoming turn's
        // time and no next turn will follow. That is the case when the actor is dead, its turn
        // system opts out, or the projected ability does. This time is computed with null
        // inflictions, unlike the checks below.
        if (UpcomingTurn && AbsoluteTime > UpcomingTurn.TimeData.Time(true, true, null))
        {
            if (IsActorDead || (Combatant.TurnSystem.specificity && Combatant.TurnSystem.specificity.dontAutomaticallyCreateNextTurn))
                return true;
            return UpcomingTurn.AbilityProjection.ProjectedAbility && UpcomingTurn.AbilityProjection.ProjectedAbility.dontCreateNextTurn;
        }
        return false;
    }
    private bool DoesSegmentHaveTurn(IEnumerable<InflictionCharge> projectedGravInflictionsOntoCombatant)
    {
        if (BasicManager<BattleManager>.instance.CurrentBattleSequence == null || UpcomingTurn == null)
            return false;
        // With timeDifference below 13, only the segment whose time equals the turn time matches;
        // otherwise every segment at or before it does. For example, with turn time 40 and
        // AbsoluteTime 30, the result is false at timeDifference 10 and true at 20.
        if (timeDifference < 13)
            return UpcomingTurn.TimeData.Time(true, true, projectedGravInflictionsOntoCombatant) == AbsoluteTime;
        return UpcomingTurn.TimeData.Time(true, true, projectedGravInflictionsOntoCombatant) >= AbsoluteTime;

    }
    private bool DoesSegmentHaveFinalProjectedTurn(IEnumerable<InflictionCharge> projectedIncomingGravInflictionsOnTimeline)
    {
        if (BasicManager<BattleManager>.instance.CurrentBattleSequence == null || UpcomingTurn == null)
            return false;
        if (timeDifference < 13)
            return TurnSystem.projectionConfig.ProjectedTurnTimeMinimum.Time(true, true, projectedIncomingGravInflictionsOnTimeline) == AbsoluteTime
                       || TurnSystem.projectionConfig.ProjectedTurnTimeMaximum.Time(true, true, projectedIncomingGravInflictionsOnTimeline) == AbsoluteTime;
        // The negated comparison holds when the maximum is not before the segment, so either bound
        // at or after AbsoluteTime marks the segment.
        return TurnSystem.projectionConfig.ProjectedTurnTimeMinimum.Time(true, true, projectedIncomingGravInflictionsOnTimeline) >= AbsoluteTime
               || !(TurnSystem.projectionConfig.ProjectedTurnTimeMaximum.Time(true, true, projectedIncomingGravInflictionsOnTimeline) < AbsoluteTime);
    }
    
    public override void OnDestroy()
    {
        base.OnDestroy();
        if (Combatant != null && Combatant.TurnSystem)
            Combatant.TurnSystem.projectionConfig.ProjectionTimeChanged -= RefreshTurnStatus;
        if(Combatant is IHasHPConfig)
            (Combatant as IHasHPConfig).HPConfig.DeathStateChanged -= RefreshTurnStatus;
    }
}
