/*
 * Generates enemy squad data for a battle as a coroutine. It builds an
 * EnemySquadGenerationOperation from the battle's chapter, using the supplied composition when one
 * was given, runs it, and stores its enemySquadData on the battle.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class BattleGenerationOperation : BasicOperationCoroutine
{
    [SerializeField] protected LevelContentBattle battle;
    [SerializeField] protected EnemySquadGenerationOperation enemySquadgenerationOperation;
    /// <summary>
    /// This field has no SerializeField attribute, so only the constructor sets it. Null means the
    /// chapter's own composition choice is used.
    /// </summary>
    protected DataObjectEnemySquadComposition composition;
    /// <summary>
    /// Reads through battle, so a null battle throws here.
    /// </summary>
    protected Chapter Chapter => battle.Chapter;
    
    public BattleGenerationOperation(LevelContentBattle battle)
    {
        this.battle = battle;
    }
    
    public BattleGenerationOperation(LevelContentBattle battle, DataObjectEnemySquadComposition composition)
    {
        this.battle = battle;
        this.composition = composition;
    }

    public override IEnumerator PerformAsCoroutine()
    {
        GenerateEnemySquadData();
        yield return null;
    }

    protected virtual void GenerateEnemySquadData()
    {
        if (composition == null)
        {
            enemySquadgenerationOperation = new EnemySquadGenerationOperation(Chapter);
        }
        else
        {
            enemySquadgenerationOperation = new EnemySquadGenerationOperation(Chapter, composition);
        }

        // Perform must finish before enemySquadData is read, since the battle copies it straight
        // after.
        enemySquadgenerationOperation.Perform();
        battle.EnemySquadData = enemySquadgenerationOperation.enemySquadData;
    }
}
