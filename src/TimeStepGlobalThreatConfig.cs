using System.Linq;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Encapsulates all aggregations related to <see cref="TimeStep"/> Global Threat calculations
/// </summary>
public class TimeStepGlobalThreatConfig : MonoBehaviour{
    #region Unity
    public TimeStep timeStep;
    #endregion  // Unity

    #region Member Data

    /// <summary>
    /// Read on every access, so the checks always compare against the current run's player squad.
    /// </summary>
    public PlayerSquad PlayerSquad => BasicManager<RunManager>.instance.currentRun.playerSquad;

    #endregion  // Member Data

    #region API
    /// <summary>
    /// Returns True if upcoming Actions from globally-threatening sources on the <see cref="TimeStep"/> are about to cause Damage to the provided target
    /// </summary>
    /// <param name="targetCombatant">The <see cref="ICombatant"/> requesting this evaluation</param>
    /// <param name="respectRackWiring">If <see langword="true"/>, respects <see cref="Module.ModuleWiring.isWired"/> for relevant <see cref="Module"/>s</param>
    /// <param name="projectedInflictions">If not <see langword="null"/>, considers these <see cref="InflictionCharge"/> objects as already triggered for the purpose of this projection</param>
    public bool HasGlobalDamage(
        ICombatant targetCombatant,
        bool respectRackWiring = false,
        IEnumerable<InflictionCharge> projectedInflictions = null
    ){
        if(targetCombatant is IHasSquad targetSquad){
            // Only turns of other combatants with lower Initiative than the target are kept, so
            // turns at or above the target's own Initiative never count as a threat here.
            IEnumerable<BattleTurn> otherUpcomingTurnsAbove = timeStep.GetUpcomingTurnsOnTimeStep(projectedInflictions)
                .Where(otherTurn => otherTurn.Combatant != targetCombatant && targetCombatant.TurnSystem.Initiative > otherTurn.TurnSystem.Initiative);

            // Return if targetCombatant is about to be targetted by a NaturalDisaster’s action
            if(
                DoesTimeStepHaveDamagingNaturalDisaster(targetCombatant, otherUpcomingTurnsAbove, projectedInflictions)
                || IsEndangeredByMeleeRival(targetCombatant, otherUpcomingTurnsAbove, projectedInflictions)
                || (
                    targetSquad.Squad == PlayerSquad
                    && IsEndangeredByDamageToPlayerSquad(targetCombatant, otherUpcomingTurnsAbove, projectedInflictions)
                )
            ) return true;

            // Reached only when no check above matched; module and monster-on-monster damage are
            // checked only for targets outside the player squad.
            return targetSquad.Squad != PlayerSquad
                && (
                    // Return if target combatant is a Monster and is about to be attacked by rival squad
                    IsEndangeredByDamagingMeleeModule(targetCombatant, respectRackWiring, otherUpcomingTurnsAbove, projectedInflictions)
                    // Return if target combatant is a Monster and is about to be attacked by another monster
                    || IsEnemyEndangeredByMeleeEnemy(targetCombatant, otherUpcomingTurnsAbove, projectedInflictions)
                );
        }

        return false;
    }

    /// <summary>
    /// Returns True if upcoming Actions from globally-threatening sources on the <see cref="TimeStep"/> are about to cause Deceleration to the provided target
    /// </summary>
    /// <param name="targetCombatant">The <see cref="ICombatant"/> requesting this evaluation</param>
    /// <param name="respectRackWiring">If <see langword="true"/>, respects <see cref="Module.ModuleWiring.isWired"/> for relevant <see cref="Module"/>s</param>
    /// <param name="projectedInflictions">If not <see langword="null"/>, considers these <see cref="InflictionCharge"/> objects as already triggered for the purpose of this projection</param>
    public bool HasGlobalDeceleration(
        ICombatant targetCombatant,
        bool respectRackWiring = false,
        IEnumerable<InflictionCharge> projectedInflictions = null
    ){
        if(targetCombatant is IHasSquad targetSquad){
            IEnumerable<BattleTurn> otherUpcomingTurnsAbove = timeStep.GetUpcomingTurnsOnTimeStep(projectedInflictions)
                .Where(otherTurn => otherTurn.Combatant != targetCombatant && targetCombatant.TurnSystem.Initiative > otherTurn.TurnSystem.Initiative);
            
            // Return if targetCombatant is about to be targetted by a NaturalDisaster’s action
            if(
                DoesTimeStepHaveDeceleratingNaturalDisaster(targetCombatant, otherUpcomingTurnsAbove, projectedInflictions)
                || IsEndangeredByDeceleratingRival(targetCombatant, otherUpcomingTurnsAbove, projectedInflictions)
                || (
                    targetSquad.Squad == PlayerSquad
                    && IsEndangeredByDecelerationToPlayerSquad(targetCombatant, otherUpcomingTurnsAbove, projectedInflictions)
                )
            ) return true;

            // As in the damage check, the enemy-on-enemy deceleration test is limited to targets
            // outside the player squad.
            return (
                // Return if the target combatant is not in the Player squad and is about to be hit by a decelerating module
                targetSquad.Squad != PlayerSquad
                && IsEndangeredByDeceleratingMeleeModule(targetCombatant, respectRackWiring, otherUpcomingTurnsAbove, projectedInflictions)
            ) || (
                // Return if the target combatant is about to be decelerated by another combatant
                targetSquad.Squad != PlayerSquad
                && IsEnemyEndangeredByDeceleratingEnemy(targetCombatant, otherUpcomingTurnsAbove, projectedInflictions)
            );
        }

        return false;
    }

    /// <summary>
    /// Returns True if upcoming Actions from globally-threatening sources on the <see cref="TimeStep"/> are about to cause Healing to the provided target
    /// </summary>
    /// <param name="targetCombatant">the <see cref="ICombatant"/> requesting this evaluation</param>
    /// <param name="respectRackWiring">If <see langword="true"/>, respects <see cref="Module.ModuleWiring.isWired"/> for relevant <see cref="Module"/>s</param>
    /// <param name="projectedInflictions">If not <see langword="null"/>, considers these <see cref="InflictionCharge"/> objects as already triggered for the purpose of this projection</param>
    public bool HasGlobalHealing(
        ICombatant targetCombatant,
        bool respectRackWiring = false,
        IEnumerable<InflictionCharge> projectedInflictions = null
    ){
        // Non-squad combatants never receive global healing; only natural disasters are considered
        // as a source.
        if(targetCombatant is IHasSquad){
            IEnumerable<BattleTurn> otherUpcomingTurnsAbove = timeStep.GetUpcomingTurnsOnTimeStep(projectedInflictions)
                .Where(otherTurn => otherTurn.Combatant != targetCombatant && targetCombatant.TurnSystem.Initiative > otherTurn.TurnSystem.Initiative);

            // Return if targetCombatant is about to be targetted by a NaturalDisaster’s action
            return DoesTimeStepHaveHealingNaturalDisaster(targetCombatant, otherUpcomingTurnsAbove, projectedInflictions);
        }

        return false;
    }

    /// <summary>
    /// Returns true when any natural disaster turn above the target has an ability whose projected
    /// action dissipates plasma; respectRackWiring is not used.
    /// </summary>
    public bool HasGlobalPlasmaDissipation(
        ICombatant targetCombatant,
        bool respectRackWiring = false,
        IEnumerable<InflictionCharge> projectedInflictions = null
    ){
        // Only the player squad is affected by a NaturalDisaster dissipating plasma
        if(targetCombatant is IHasSquad targetSquad && targetSquad.Squad == PlayerSquad){
            IEnumerable<BattleTurn> upcomingTurnsAbove = timeStep.GetUpcomingTurnsOnTimeStep(projectedInflictions)
                .Where(otherTurn => otherTurn.Combatant != targetCombatant && targetCombatant.TurnSystem.Initiative > otherTurn.TurnSystem.Initiative);

            // Every ability of the disaster is checked, not only its upcoming one, so any
            // plasma-dissipating ability is enough.
            return upcomingTurnsAbove
                .Where(otherTurn => otherTurn.Combatant is NaturalDisaster)
                    .SelectMany(otherTurn => otherTurn.Combatant.AbilityBucket().AllAbilities())
                .Where(ability => ability != null && ability.ActionBucket)
                    .Select(ability => ability.ActionBucket.PickAction(ActionFactuality.projection))
                .Any(action => action.globalRelevance.dissipatePlasma);
        }

        return false;
    }

    public bool HasGlobalDebuff(
        ICombatant targetCombatant,
        bool respectRackWiring = false,
        IEnumerable<InflictionCharge> projectedInflictions = null
    ){
        // HasDebuffNaturalDisaster always returns false, so this is false for every target.
        return targetCombatant is IHasSquad
            && HasDebuffNaturalDisaster(targetCombatant, projectedInflictions);
    }
    #endregion  // API

    #region Protected/Private
    /// <summary>
    /// Determines whether the provided <paramref name="target"/> is inside the Damaging threat zone according to ongoing NaturalDisater timelines
    /// </summary>
    /// <param name="target">The <see cref="ICombatant"/> requesting this evaluation</param>
    /// <param name="upcomingTurnsAbove">Other <see cref="BattleTurn"/> objects above <paramref name="target"/> in <see cref="TurnSystem.Initiative"/></param>
    /// <param name="projectedInflictions">If not <see langword="null"/>, considers these <see cref="InflictionCharge"/> objects as already triggered for the purpose of this projection</param>
    protected bool DoesTimeStepHaveDamagingNaturalDisaster(
        ICombatant target,
        IEnumerable<BattleTurn> upcomingTurnsAbove,
        IEnumerable<InflictionCharge> projectedInflictions = null
    ){
        // Targets outside the player squad are checked against monster damage flags; all others,
        // including combatants without a squad, against player-character flags.
        if(target is IHasSquad targetSquad && targetSquad.Squad != PlayerSquad)
            return upcomingTurnsAbove
                .Where(otherTurn => otherTurn.Combatant is NaturalDisaster)
                    .SelectMany(otherTurn => otherTurn.Combatant.AbilityBucket().AllAbilities())
                .Where(ability => ability != null && ability.ActionBucket)
                    .Select(ability => ability.ActionBucket.PickAction(ActionFactuality.projection))
                .Any(action => action.globalRelevance.damageMonsters || action.globalRelevance.damageAllCombatants);
        return upcomingTurnsAbove
            .Where(otherTurn => otherTurn.Combatant is NaturalDisaster)
                .SelectMany(otherTurn => otherTurn.Combatant.AbilityBucket().AllAbilities())
            .Where(ability => ability != null && ability.ActionBucket)
                .Select(ability => ability.ActionBucket.PickAction(ActionFactuality.projection))
            .Any(action => action.globalRelevance.damagePlayerCharacters || action.globalRelevance.damageAllCombatants);
    }

    protected bool IsEndangeredByDamagingMeleeModule(
        ICombatant targetEnemy,
        bool respectWiring,
        IEnumerable<BattleTurn> upcomingTurnsAbove,
        IEnumerable<InflictionCharge> projectedInflictions = null
    ){
        // Action lists are read without checking that the owner is alive, and every action in the
        // bucket counts rather than one picked action.
        return upcomingTurnsAbove
            .Where(otherTurn => otherTurn.Combatant is IHasModuleRack)
                .SelectMany(otherTurn => (otherTurn.Combatant as IHasModuleRack).ModuleRack.Modules)
            .Where(m => !respectWiring || m.RepresentationConfig.IsSelected || m.ModuleWiring.IsSufficientlyWiredForAnyAction() || m.inputJackConfig.Jacks.Any(j => j.RepresentationConfig.IsSelected))
            .Select(m => m.Ability)
            .Where(ability => ability != null && ability.ActionBucket)
                .SelectMany(ability => ability.ActionBucket.actions)
            .Where(action => action != null && !action.ignoreInTimelineProjection)
            .Any(action => action.globalRelevance.damageAllCombatants || action.globalRelevance.damageMonsters || action.globalRelevance.damageRivals);
    }

    protected bool IsEndangeredByMeleeRival(
        ICombatant targetSquadMember,
        IEnumerable<BattleTurn> upcomingTurnsAbove,
        IEnumerable<InflictionCharge> projectedInflictions = null
    ){
        if(targetSquadMember is IHasSquad squadMember)
            return upcomingTurnsAbove
                .Select(otherTurn => otherTurn.Combatant)
            .Where(otherCombatant => {
                // Only combatants of another squad count, and those with HP must still be alive;
                // combatants without HP are kept.
                if(otherCombatant is IHasSquad otherSquaddedCombatant && otherSquaddedCombatant.Squad != squadMember.Squad)
                    return !(otherSquaddedCombatant is IHasHPConfig hpfulOtherSquadCombatant)
                        || !hpfulOtherSquadCombatant.HPConfig.IsDead;
                return false;
            })
                .Select(otherCombatant => otherCombatant.TurnSystem.UpcomingTurn?.AbilityProjection.ProjectedAbility)
            .Where(ability => ability != null && ability.ActionBucket)
                .Select(ability => ability.ActionBucket.PickAction(ActionFactuality.projection))
            .Where(action => action != null)
                .Any(action => action.globalRelevance.damageAllCombatants || action.globalRelevance.damageRivals);
                
        return false;
    }

    /// <summary>
    /// Any upcoming living combatant counts, whatever its squad, if its projected action damages
    /// monsters or all combatants.
    /// </summary>
    protected bool IsEnemyEndangeredByMeleeEnemy(
        ICombatant targetEnemy,
        IEnumerable<BattleTurn> upcomingTurnsAbove,
        IEnumerable<InflictionCharge> projectedInflictions = null
    ){
        // Only applies if targetEnemy belongs to a squad
        if(targetEnemy is IHasSquad)
            return upcomingTurnsAbove
                .Select(otherTurn => otherTurn.Combatant)
            .Where(otherCombatant =>
                !(otherCombatant is IHasHPConfig hpfulOtherCombatant)
                || !hpfulOtherCombatant.HPConfig.IsDead
            )
                .Select(otherCombatant => otherCombatant.TurnSystem.UpcomingTurn?.AbilityProjection.ProjectedAbility)
            .Where(ability => ability != null && ability.ActionBucket)
                .Select(ability => ability.ActionBucket.PickAction(ActionFactuality.projection))
            .Where(action => action != null)
                .Any(action => action.globalRelevance.damageMonsters || action.globalRelevance.damageAllCombatants);
                
        return false;
    }

    protected bool IsEndangeredByDamageToPlayerSquad(
        ICombatant target,
        IEnumerable<BattleTurn> upcomingTurnsAbove,
        IEnumerable<InflictionCharge> projectedInflictions = null
    ){
        // The source's squad and life state are not checked; any projected action flagged to
        // damage player characters is enough.
        return upcomingTurnsAbove
            .Select(otherTurn => otherTurn.TurnSystem.UpcomingTurn?.AbilityProjection.ProjectedAbility)
        .Where(ability => ability != null && ability.ActionBucket)
            .Select(ability => ability.ActionBucket.PickAction(ActionFactuality.projection))
        .Where(action => action != null)
            .Any(action => action != null && action.globalRelevance.damagePlayerCharacters);
    }

    protected bool DoesTimeStepHaveDeceleratingNaturalDisaster(
        ICombatant target,
        IEnumerable<BattleTurn> upcomingTurnsAbove,
        IEnumerable<InflictionCharge> projectedInflictions = null
    ){
        // Unlike the damage check, this branch is chosen by type Enemy rather than squad
        // membership.
        if(target is Enemy)
            return upcomingTurnsAbove
                .Where(otherTurn => otherTurn.Combatant is NaturalDisaster)
                    .SelectMany(otherTurn => otherTurn.Combatant.AbilityBucket().AllAbilities())
                .Where(ability => ability != null && ability.ActionBucket)
                    .Select(ability => ability.ActionBucket.PickAction(ActionFactuality.projection))
                .Any(action => action.globalRelevance.decelerateMonsters || action.globalRelevance.decelerateAllCombatants);
        return upcomingTurnsAbove
            .Where(otherTurn => otherTurn.Combatant is NaturalDisaster)
                .SelectMany(otherTurn => otherTurn.Combatant.AbilityBucket().AllAbilities())
            .Where(ability => ability != null && ability.ActionBucket)
                .Select(ability => ability.ActionBucket.PickAction(ActionFactuality.projection))
            .Any(action => action.globalRelevance.deceleratePlayerCharacters || action.globalRelevance.decelerateAllCombatants);
    }

    protected bool IsEndangeredByDeceleratingMeleeModule(
        ICombatant targetEnemy,
        bool respectWiring,
        IEnumerable<BattleTurn> otherTurns,
        IEnumerable<InflictionCharge> projectedInflictions = null
    ){
        // Dead module-rack owners are skipped here, unlike in the damaging module check.
        return otherTurns
            .Where(otherTurn => otherTurn.Combatant is IHasModuleRack && (!(otherTurn.Combatant is IHasHPConfig hpfulTurnCombatant) || !hpfulTurnCombatant.HPConfig.IsDead))
                .SelectMany(otherTurn => (otherTurn.Combatant as IHasModuleRack).ModuleRack.Modules)
            .Where(m => !respectWiring || m.RepresentationConfig.IsSelected || m.ModuleWiring.IsSufficientlyWiredForAnyAction() || m.inputJackConfig.Jacks.Any(j => j.RepresentationConfig.IsSelected))
            .Where(m => m.Ability != null && m.Ability.ActionBucket)
                .SelectMany(m => m.Ability.ActionBucket.actions)
            .Where(action => action != null && !action.ignoreInTimelineProjection)
            .Any(action => action.globalRelevance.decelerateMonsters || action.globalRelevance.decelerateAllCombatants || action.globalRelevance.decelerateRivals);
    }

    protected bool IsEndangeredByDeceleratingRival(
        ICombatant targetSquadMember,
        IEnumerable<BattleTurn> upcomingTurnsAbove,
        IEnumerable<InflictionCharge> projectedInflictions = null
    ){
        if(targetSquadMember is IHasSquad squadMember){
            // Dead rivals are not filtered out here, unlike in the damaging rival check.
            return upcomingTurnsAbove
            .Where(otherTurn => otherTurn.Combatant is IHasSquad otherCombatant && otherCombatant.Squad != squadMember.Squad)
                .Select(otherTurn => otherTurn.TurnSystem.UpcomingTurn?.AbilityProjection.ProjectedAbility)
            .Where(ability => ability != null && ability.ActionBucket)
                .Select(ability => ability.ActionBucket.PickAction(ActionFactuality.projection))
            .Where(action => action != null)
                .Any(action => action.globalRelevance.decelerateAllCombatants || action.globalRelevance.decelerateRivals);
        }

        return false;
    }

    protected bool IsEnemyEndangeredByDeceleratingEnemy(
        ICombatant targetEnemy,
        IEnumerable<BattleTurn> upcomingTurnsAbove,
        IEnumerable<InflictionCharge> projectedInflictions = null
    ){
        // Only applies if targetEnemy belongs to a squad
        if(targetEnemy is IHasSquad){
            return upcomingTurnsAbove
                .Select(otherTurn => otherTurn.TurnSystem.UpcomingTurn?.AbilityProjection.ProjectedAbility)
            .Where(ability => ability != null && ability.ActionBucket)
                .Select(ability => ability.ActionBucket.PickAction(ActionFactuality.projection))
            .Where(action => action != null)
                .Any(action => action.globalRelevance.decelerateMonsters || action.globalRelevance.decelerateAllCombatants);
        }

        return false;
    }

    protected bool IsEndangeredByDecelerationToPlayerSquad(
        ICombatant target,
        IEnumerable<BattleTurn> upcomingTurnsAbove,
        IEnumerable<InflictionCharge> projectedInflictions = null
    ){
        return upcomingTurnsAbove
            .Select(otherTurn => otherTurn.TurnSystem.UpcomingTurn?.AbilityProjection.ProjectedAbility)
        .Where(ability => ability != null && ability.ActionBucket)
            .Select(ability => ability.ActionBucket.PickAction(ActionFactuality.projection))
        .Where(action => action != null)
            .Any(action => action != null && action.globalRelevance.deceleratePlayerCharacters);
    }

    protected bool DoesTimeStepHaveHealingNaturalDisaster(
        ICombatant target,
        IEnumerable<BattleTurn> upcomingTurnsAbove,
        IEnumerable<InflictionCharge> projectedInflictions = null
    ){
        // Both branches below test the same flag, so the target's squad does not change the
        // result.
        IEnumerable<Action> actions = upcomingTurnsAbove
            .Where(otherTurn => otherTurn.Combatant is NaturalDisaster)
                .SelectMany(otherTurn => otherTurn.Combatant.AbilityBucket().AllAbilities())
            .Where(ability => ability != null && ability.ActionBucket)
                .Select(ability => ability.ActionBucket.PickAction(ActionFactuality.projection));
        if(target is IHasSquad targetWithSquad && targetWithSquad.Squad != PlayerSquad)
            return actions.Any(action => action.globalRelevance.healAllCombatants);
        return actions.Any(action => action.globalRelevance.healAllCombatants);
    }

    protected bool HasDebuffNaturalDisaster(
        ICombatant target,
        IEnumerable<InflictionCharge> projectedInflictions = null
    ){
        return false;
    }
    #endregion  // Protected/Private
}
