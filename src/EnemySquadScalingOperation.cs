/*
 * Spends a squad's remaining power points on upgrades to its enemies' unlocked exponential scaling
 * values. The constructor collects one ScalingTuple per unlocked value across all enemies, built
 * from the value and that enemy's maxHPValue. Perform then repeatedly picks an upgrade that
 * CanBeUpgraded allows, deducts its cost from the squad, adds the cost to the value's spent points
 * and raises the value by one, until no value can be upgraded.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class EnemySquadScalingOperation : BasicOperation
{
    public DataObjectEnemySquad enemySquadData;

    [SerializeField]
    public List<ScalingTuple> scalableValueSets = new List<ScalingTuple>();

    public EnemySquadScalingOperation(DataObjectEnemySquad enemySquad)
    {
        enemySquadData = enemySquad;
        // Tuples are gathered only once, here, so enemies added to the squad later are not scaled.
        GetScalableValueSets();
    }

    protected void GetScalableValueSets()
    {
        foreach (DataObjectEnemy enemy in enemySquadData.enemies)
        {
            foreach (DataObjectValueScalingExponential scalableValue in enemy.enemyScaling.scalableValuesExponential.Where(x => !x.locked))
            {
                ScalingTuple newPair = new ScalingTuple(scalableValue, enemy.hPConfig.maxHPValue);
                scalableValueSets.Add(newPair);
            }
        }
    }

    public override void Perform()
    {
        base.Perform();

        // Keep upgrading while any scaling value can still be made more powerful

        while (scalableValueSets.Any(x => x.scalingData.CanBeUpgraded(enemySquadData.remainingPowerPoints)))
        {
            // Each round, candidates are re-checked against the current remaining points, so an
            // upgrade that was affordable earlier can drop out after another one is bought.
            ScalingTuple pick = scalableValueSets.Where(x => x.scalingData.CanBeUpgraded(enemySquadData.remainingPowerPoints)).OrderByDescending(x => x.scalingData.PointsForUpgrade()).ToList().RandomElement();
            float pointsSpent = pick.scalingData.PointsForUpgrade();

            // Assigning enemy points
            enemySquadData.remainingPowerPoints -= pointsSpent;
            pick.scalingData.currentPoints += pointsSpent;

            // Increase Value
            pick.scalableValue.value++;

            LogLine("Upgraded " + pick.scalableValue.name + " to " + pick.scalableValue.value + " for " + pointsSpent + " points, " + enemySquadData.remainingPowerPoints + " remaining.", LogType.status);
            continue;
        }

        // The next upgrade cost is only logged when the squad has unlocked scalable values.
        if (scalableValueSets.Count > 0)
        {
            // This logs the cheapest next upgrade cost across all tuples. The Count guard keeps
            // First from throwing on an empty list.
            float nextUpgradeCost = scalableValueSets.OrderBy(x => x.scalingData.PointsForUpgrade()).First().scalingData.PointsForUpgrade();

            LogLine(nextUpgradeCost + " points for next upgrade, " + enemySquadData.remainingPowerPoints + " points remaining.", LogType.status);
        }
        LogLine("Scaling aborted. No more values to upgrade.", LogType.status);
    }
}
