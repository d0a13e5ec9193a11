/*
 * Keeps a combatant's projected next-turn timing as an earliest and a latest bound, and raises
 * ProjectionTimeChanged when either bound changes. Start subscribes RefreshTurnProjection to
 * battle, timeline-configuration and infliction-projection events, and to rack wiring changes for
 * combatants with a module rack, then refreshes once; OnDestroy detaches the same handlers. Each
 * refresh collects projected incoming grav inflictions and builds both bounds through
 * ProjectTurnTime. ProjectTurnTime combines the turn system's basic exhaustion range, the upcoming
 * turn's computed time and the projected ability's exhaustion range.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;


public class CombatantTurnProjection : MonoBehaviour
{

    /// <summary>
    /// Reads through _turnSystem.UpcomingTurn without a check, so an upcoming turn must exist;
    /// ProjectTurnTime tests UpcomingTurn before touching this.
    /// </summary>
    public Ability ProjectedAbility => _turnSystem.UpcomingTurn.AbilityProjection.ProjectedAbility;

    public ICombatant Combatant => _turnSystem.Combatant;

    /// <summary>
    /// FormerlySerializedAs lets data saved under turnConfig or _turnConfig still load into this
    /// field.
    /// </summary>
    [FormerlySerializedAs("turnConfig")][FormerlySerializedAs("_turnConfig")][SerializeField] CombatantTurnSystem _turnSystem;

    /// <summary>
    /// Both bounds are overwritten on every refresh: the minimum uses Earliest for both exhaustion
    /// choices, the maximum uses Latest for both.
    /// </summary>
    [SerializeField] public BattleTurnTimeData ProjectedTurnTimeMinimum;
    [SerializeField] public BattleTurnTimeData ProjectedTurnTimeMaximum;

    public event System.Action ProjectionTimeChanged;

    public void Start()
    {
        BasicManager<BattleManager>.instance.BattleChanged.AddListener(RefreshTurnProjection);
        BasicManager<BattleManager>.instance.timeline.ConfigurationChanged.AddListener(RefreshTurnProjection);
        BasicManager<InflictionProjectionManager>.instance.ProjectedTargetedInflictionChanged += RefreshTurnProjection;
        BasicManager<InflictionProjectionManager>.instance.ProjectedNonTargetedInflictionsChanged += RefreshTurnProjection;
        if (Combatant is IHasModuleRack hasModuleRack)
            hasModuleRack.ModuleRack.wiringConfig.rackWiringChanged.AddListener(RefreshTurnProjection);
        RefreshTurnProjection();
    }

    protected void RefreshTurnProjection()
    {
        IEnumerable<InflictionCharge> incomingInflictions = null;
        // When the combatant is missing, not inflictable or has no projection, incomingInflictions
        // stays null and is passed on as null.
        if (Combatant != null && Combatant is IInflictable inflictable && inflictable.InflictionConfig.projection)
            incomingInflictions = inflictable.InflictionConfig.projection.GetProjectedIncomingGravInflictionsOntoCombatant(true);

        // The previous bounds are kept so that the event fires only when at least one bound
        // differs by IsEqualTo; a refresh that changes nothing stays silent.
        var previousProjectedTurnTimeMinimum = ProjectedTurnTimeMinimum;
        ProjectedTurnTimeMinimum = ProjectTurnTime(EarliestLatest.Earliest, EarliestLatest.Earliest, incomingInflictions);
        var previousProjectedTurnTimeMaximum = ProjectedTurnTimeMaximum;
        ProjectedTurnTimeMaximum = ProjectTurnTime(EarliestLatest.Latest, EarliestLatest.Latest, incomingInflictions);

        if (!previousProjectedTurnTimeMinimum.IsEqualTo(ProjectedTurnTimeMinimum) || !previousProjectedTurnTimeMaximum.IsEqualTo(ProjectedTurnTimeMaximum))
            ProjectionTimeChanged?.Invoke();
    }

    /// <summary>
    /// BasicExhaustion is always filled. CreationTime and AbilityExhaustion keep the defaults of a
    /// new BattleTurnTimeData when there is no upcoming turn, and AbilityExhaustion also keeps its
    /// default when there is no projected ability.
    /// </summary>
    protected BattleTurnTimeData ProjectTurnTime(EarliestLatest upcomingTurnBasicExhaustion, EarliestLatest projectedAbilityExhaustion, IEnumerable<InflictionCharge> projectedInflictions = null)
    {
        BattleTurnTimeData projectedTurnTime = new BattleTurnTimeData();
        projectedTurnTime.TurnSystem = _turnSystem;
        if (upcomingTurnBasicExhaustion == EarliestLatest.Earliest)
            projectedTurnTime.BasicExhaustion = _turnSystem.basicExhaustion.MinExhaustion();
        else
            projectedTurnTime.BasicExhaustion = _turnSystem.basicExhaustion.MaxExhaustion();

        if (_turnSystem.UpcomingTurn)
        {
            // The next turn is placed one step after the upcoming turn's time, the same +1 that
            // CreateNextTurnOfActor uses; an upcoming turn at time 10 gives CreationTime 11.
            projectedTurnTime.CreationTime = 1 + _turnSystem.UpcomingTurn.TimeData.Time(projectedInflictions: projectedInflictions);

            if (ProjectedAbility)
            {
                if (projectedAbilityExhaustion == EarliestLatest.Earliest)
                    projectedTurnTime.AbilityExhaustion = ProjectedAbility.ProjectedExhaustionMinimum;
                else
                    projectedTurnTime.AbilityExhaustion = ProjectedAbility.ProjectedExhaustionMaximum;
            }
        }

        return projectedTurnTime;
    }

    public void OnDestroy()
    {
        // The IsInstanceValid checks skip unsubscribing from managers that no longer exist during
        // teardown.
        if (BasicManager<BattleManager>.IsInstanceValid)
        {
            BasicManager<BattleManager>.instance.BattleChanged.RemoveListener(RefreshTurnProjection);
            BasicManager<BattleManager>.instance.timeline.ConfigurationChanged.RemoveListener(RefreshTurnProjection);
        }

        if (BasicManager<InflictionProjectionManager>.IsInstanceValid)
        {
            BasicManager<InflictionProjectionManager>.instance.ProjectedTargetedInflictionChanged -= RefreshTurnProjection;
            BasicManager<InflictionProjectionManager>.instance.ProjectedNonTargetedInflictionsChanged -= RefreshTurnProjection;
        }

        if (Combatant is IHasModuleRack hasModuleRack)
            hasModuleRack.ModuleRack?.wiringConfig?.rackWiringChanged.RemoveListener(RefreshTurnProjection);
    }
}
