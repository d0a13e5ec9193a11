/*
 * Builds an enemy squad for a chapter from a composition. It picks a squad pattern allowed for the
 * chapter and sets the squad's power budget from the chapter difficulty. Then, for each character
 * of the pattern code, it picks a random enemy option with that role and deducts the enemy's base
 * power. After copying the rating conditions, the pattern's handicap and any position data, it
 * passes the squad to EnemySquadScalingOperation, which spends the points that remain on upgrades.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class EnemySquadGenerationOperation : BasicOperation
{
    /// <summary>
    /// Unlike the other fields, this one is left out of serialization, so only the constructors set
    /// it.
    /// </summary>
    [System.NonSerialized]
    protected Chapter chapter;

    public DataObjectEnemySquadComposition composition;

    [SerializeField]
    SquadPattern _pattern;

    [SerializeField]
    public DataObjectEnemySquad enemySquadData;

    [SerializeField]
    EnemySquadScalingOperation _scalingOperation;

    public EnemySquadGenerationOperation(Chapter chapter)
    {
        this.chapter = chapter;
        // The one-argument form picks the composition itself by weight over all of the chapter's
        // compositions. It gets null when the chapter has none.
        this.composition = PickEnemySquad(chapter);
    }

    public EnemySquadGenerationOperation(Chapter chapter, DataObjectEnemySquadComposition composition)
    {
        this.chapter = chapter;
        this.composition = composition;
    }

    public override void Perform()
    {

        // Create an enemy squad
        enemySquadData = new DataObjectEnemySquad();

        // Assign code and difficulty
        enemySquadData.code = composition.code;

        _pattern = PickSquadPattern(composition.patterns);
        enemySquadData.patternCode = _pattern.code;

        // Remaining points start equal to the total. Each placed enemy subtracts its base power,
        // and the scaling step spends whatever is left.
        enemySquadData.totalPowerPoints = chapter.Difficulty(BasicManager<RunManager>.instance.currentRun.DifficultyConfiguration);
         
        enemySquadData.remainingPowerPoints = enemySquadData.totalPowerPoints;

        LogLine("Generate an enemy squad with " + enemySquadData.totalPowerPoints + " power over pattern " + _pattern.code, LogType.status);

        // Returning here leaves a squad that has a code and power but no enemies, rating
        // conditions, handicap or scaling.
        if (_pattern.code == "" || string.IsNullOrEmpty(_pattern.code))
        {
            Debug.LogError("[EnemySquadGenerationOperation] No pattern code found for " + composition.code);
            return;
        }

        // Each character of the pattern code is one role slot, so a code like "ABA" places three
        // enemies with roles "A", "B", "A" in that order. An option with an enemyRequirement
        // qualifies only once an enemy with that code is already in the squad, so only an earlier
        // slot can satisfy it.
        for (int i = 0; i < _pattern.code.Length; i++)
        {
            // Pick an eligble enemy
            List<EnemyOption> enemyOptions = composition.enemyOptions
                .Where(
                    x => x.role == _pattern.code[i].ToString()
                    && (string.IsNullOrEmpty(x.enemyRequirement) || enemySquadData.enemies.Any(y => y.code == x.enemyRequirement))
                )
                .ToList();

            // Returning here keeps the enemies already placed. The squad is then left unscaled and
            // without rating conditions, handicap or position data.
            if (enemyOptions.Count == 0)
            {
                Debug.LogError("[EnemySquadGenerationOperation] No enemy options found for role " + _pattern.code[i]
                    + " in composition " + composition.code);
                return;
            }

            EnemyOption chosenOption = enemyOptions.RandomElement();
            EnemyConfiguration chosenEnemy = BasicManager<EnemyFactory>.instance.GetEnemyConfiguration(chosenOption.fileName);

            // Deduct the power cost
            enemySquadData.remainingPowerPoints -= chosenEnemy.EnemyScaling.basePower;

            LogLine("Generated " + chosenEnemy.name + " for " + chosenEnemy.EnemyScaling.basePower + " points, " + enemySquadData.remainingPowerPoints + " points left", LogType.status);

            DataObjectEnemy enemy = chosenEnemy.ToEnemyData();
            enemySquadData.enemies.Add(enemy);
        }

        // Assign rating conditions, if any
        enemySquadData.ratingConditions = composition.ratingConditions;

        // Battle rating handicaps
        enemySquadData.battleRatingHandicap = _pattern.battleRatingHandicap;

        // When the composition has no position data, the squad keeps the value it was created
        // with.
        if (composition.physicalPositionData != null)
            enemySquadData.physicalPositionData = composition.physicalPositionData;

        // Scale its strength until it is worth the points
        _scalingOperation = new EnemySquadScalingOperation(enemySquadData);
        _scalingOperation.Perform();
    }

    /// <summary>
    /// Weighted pick over all of the chapter's compositions. The log line uses GetSpawnChance, as
    /// the pick does.
    /// </summary>
    protected DataObjectEnemySquadComposition PickEnemySquad(Chapter chapter)
    {
        // Enemy Squads Composition are picked per chapter; there are no lists for the player to choose from (...yet).
        if (chapter.EnemySquadCompositions.Count == 0)
        {
            Debug.LogError("[EnemySquadGenerationOperation] No chapter options for chapter " + chapter.ID);
            // The caller stores this null as its composition.
            return null;
        }

        LogLine("Chapter " + chapter.ID + " potential squad picks: ", LogType.status);
        foreach (DataObjectEnemySquadComposition composition in chapter.EnemySquadCompositions)
        {
            LogLine(composition.code + " (" + composition.GetSpawnChance(chapter.ID) + ")", LogType.status);
        }
        LogLine("", LogType.status);

        // This sum includes every composition, even ones with zero chance for this chapter. A
        // zero-weight entry can still win only when the roll is exactly 0 and it comes first.
        float powerSum = chapter.EnemySquadCompositions.Sum(x => x.GetSpawnChance(chapter.ID));

        // Weighted random pick algorithm: roll a random value until we reach 0
        float pickedPower = Random.value * powerSum;
        int pickedIndex = 0;
        for (int i = 0; i < chapter.EnemySquadCompositions.Count; i++)
        {
            pickedPower -= chapter.EnemySquadCompositions[i].GetSpawnChance(chapter.ID);
            if (pickedPower <= 0)
            {
                pickedIndex = i;
                break;
            }
        }

        return chapter.EnemySquadCompositions[pickedIndex];
    }

    protected SquadPattern PickSquadPattern(List<SquadPattern> allPatterns)
    {
        // Filter out patterns out of the boundaries for this chapter
        List<SquadPattern> allPossiblePatterns =
            allPatterns
            .Where(x => (x.minimumChapter == 0 || x.minimumChapter <= chapter.ID) && (x.maximumChapter == 0 || x.maximumChapter >= chapter.ID))
            .ToList();

        LogLine("Potential patterns:", LogType.status);

        if (allPossiblePatterns.Count == 0)
        {
            Debug.LogError("[EnemySquadGenerationOperation] No pattern for chapter " + chapter.ID);
            // A new pattern is returned instead of null, so Perform can read its code without a
            // null check.
            return new SquadPattern();
        }

        // Debug the potential patterns and their chances
        foreach (SquadPattern p in allPossiblePatterns)
        {
            LogLine(p.code + " (" + p.chance + ")", LogType.status);
        }
        LogLine("", LogType.status);

        // Patterns are weighted by their raw chance field, unlike compositions, which use
        // GetSpawnChance.
        float chanceSum = allPossiblePatterns.Sum(x => x.chance);

        // Weighted random pick algorithm: roll a random value until we reach 0
        float pickedChance = Random.value * chanceSum;
        int pickedIndex = 0;
        for (int i = 0; i < allPossiblePatterns.Count; i++)
        {
            pickedChance -= allPossiblePatterns[i].chance;
            if (pickedChance <= 0)
            {
                pickedIndex = i;
                break;
            }
        }

        return allPossiblePatterns[pickedIndex];
    }
}
