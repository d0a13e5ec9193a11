/*
 * Generates a boss battle. It flags the battle as a boss battle, then runs the base coroutine,
 * whose call to GenerateEnemySquadData dispatches to the override below and always uses the
 * chapter's bossSquadComposition.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class BossBattleGenerationOperation : BattleGenerationOperation
{
    public BossBattleGenerationOperation(LevelContentBattle battle) : base(battle)
    {
        this.battle = battle;
    }

    public override IEnumerator PerformAsCoroutine()
    {
        battle.isBossBattle = true;
        // The base coroutine is started on the Game manager and yielded, so this coroutine resumes
        // only after generation completes.
        yield return BasicManager<Game>.instance.StartCoroutine(base.PerformAsCoroutine());
    }

    protected override void GenerateEnemySquadData()
    {
        enemySquadgenerationOperation = new EnemySquadGenerationOperation(Chapter, Chapter.bossSquadComposition);
        enemySquadgenerationOperation.Perform();
        battle.EnemySquadData = enemySquadgenerationOperation.enemySquadData;
    }
}
