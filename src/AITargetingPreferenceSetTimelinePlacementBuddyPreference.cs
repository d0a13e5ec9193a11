/*
 * Scores a combatant target by how the ability's projected grav inflictions change who shares its
 * next turn. The combatants on the time step of the target's upcoming turn are gathered twice,
 * once on the current timeline and once with the projections, each time leaving out the target and
 * the acting combatant. Both lists are scored by buddy preferences and only the difference is
 * applied, skipped when zero. This set's own desirability and variance are not used.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AITargetingPreferenceSetTimelinePlacementBuddyPreference : AITargetingPreferenceTimelinePlacement
{
    public override void EvaluateTargetDesirability(BasicSequence sequence, AbilityInstruction abilityInstruction, TargetQueryInstruction targetQueryInstruction, ITargetable injectedObject)
    {
        base.EvaluateTargetDesirability(sequence, abilityInstruction, targetQueryInstruction, injectedObject);

        if (injectedObject is not ICombatant targetCombatant)
        {
            targetQueryInstruction.LogLine("No injected target or injectedObject is not ICombatant", LogType.status);
            return;
        }
        if (abilityInstruction == null)
        {
            targetQueryInstruction.LogLine("No ability setting", LogType.status);
            return;
        }
        // Empty projection lists give the timeline as it stands now.
        List<ICombatant> combatants = BasicManager<BattleManager>.instance.timeline.GetTimeStep(targetCombatant.TurnSystem.UpcomingTurn.TimeData.Time(true, true, new List<InflictionCharge>())).CombatantsWithTurnsOnTimeStep(new List<InflictionCharge>()).Where(x=> x != targetCombatant && x != Combatant).ToList();

        float initialBuddyPreference = EvaluateBuddyPreference(targetCombatant, combatants, targetQueryInstruction);

        combatants = BasicManager<BattleManager>.instance.timeline.GetTimeStep(targetCombatant.TurnSystem.UpcomingTurn.TimeData.Time(true,true,abilityInstruction.ProjectedGravInflictions)).CombatantsWithTurnsOnTimeStep(abilityInstruction.ProjectedGravInflictions).Where(x => x != targetCombatant && x != Combatant).ToList();

        // E.g. a score of 3 now and 1 after projection applies -2, marking the move as unwanted.
        float projectedBuddyPreference = EvaluateBuddyPreference(targetCombatant, combatants, targetQueryInstruction) - initialBuddyPreference;
        if(projectedBuddyPreference != 0)
        {
            targetQueryInstruction.ApplyDesirability(this, projectedBuddyPreference);
        }
    }

    /// <summary>
    /// Sums preferences in both directions: the target enemy's wishes toward the others, then the
    /// other enemies' wishes toward the target, so a mutual pair counts twice.
    /// </summary>
    public float EvaluateBuddyPreference(ICombatant combatant, List<ICombatant> otherCombatantsOnSameTimeStep, TargetQueryInstruction targetQueryInstruction)
    {
        float desirability = 0;
        // A target that is not an Enemy has no preferences of its own; only the others'
        // preferences toward it are summed.
        if (combatant is Enemy enemy)
        {
            if (enemy.EnemyConfiguration.BuddyPreferences.Count > 0)
            {
                foreach (ICombatant otherCombatant in otherCombatantsOnSameTimeStep)
                {
                    // Only the first preference naming this configuration counts for the target;
                    // the reverse loop below adds every match.
                    BuddyPreference matchingPreference = enemy.EnemyConfiguration.BuddyPreferences.Find(x => x.combatantConfiguration as CombatantConfiguration == otherCombatant.CombatantConfiguration) as BuddyPreference;
                    if (matchingPreference != null)
                    {
                        targetQueryInstruction.LogLine("Enemy " + enemy.EnemyConfiguration.Name + " wants to be on the same turn as " + otherCombatant.CombatantConfiguration.Name, LogType.status);
                        desirability += matchingPreference.preferenceModification;
                    }
                }
            }
        }

        //create a list of characters from the other combatants on the same timestep that are Enemy and have buddy preferences
        foreach (Enemy enemy2 in otherCombatantsOnSameTimeStep.Where(x => x is Enemy buddyEnemy && buddyEnemy.EnemyConfiguration.BuddyPreferences.Count > 0).Cast<Enemy>())
        {
            foreach (BuddyPreference preference in enemy2.EnemyConfiguration.BuddyPreferences)
            {
                if (combatant.CombatantConfiguration == preference.combatantConfiguration as CombatantConfiguration)
                {
                    targetQueryInstruction.LogLine("Enemy " + enemy2.EnemyConfiguration.name + " wants to be on the same turn as " + preference.combatantConfiguration.name, LogType.status);
                    desirability += preference.preferenceModification;
                }
            }
        }
        return desirability;
    }
}
