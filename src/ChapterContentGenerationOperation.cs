using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class ChapterContentGenerationOperation : BasicOperationCoroutine
{

    [SerializeField]
    Chapter _chapter;
    public Chapter Chapter
    {
        get => _chapter;
    }

    /// <summary>
    /// Rebuilt on every read, so each access returns a fresh list. The fill loop relies on this to
    /// refill its pool once it is drained.
    /// </summary>
    List<DataObjectEnemySquadComposition> EnemySquadCompositions
    {
        get     // Filtered by the chance to appear in the current chapter
        {
            return
                Chapter.EnemySquadCompositions
                .Where(x => x.GetSpawnChance(Chapter.ID) > 0)
                .ToList();
        }
    }

    public ChapterLayoutController ChapterLayoutController
    {
        get => Chapter.layoutController;
    }

    public ChapterContentGenerationOperation(Chapter chapter)
    {
        _chapter = chapter;
    }

    bool IsSecondActAvailable
    {
        get
        {
            // With no current cycle the second act counts as unavailable, so the first act ends in
            // the end-of-run happening unless the scope is a playtest.
            if (BasicManager<ProgressionManager>.instance.CurrentCycle == null) return false;     // For editor use only

            return BasicManager<ProgressionManager>.instance.CurrentCycle.CycleData.IsSecondActAvailable;
        }
    }

    /// <summary>
    /// The order matters. Only the last level and the boss take content before the special levels
    /// are chosen, and only the levels still empty afterwards become battles, so moving a step
    /// changes which levels each later step can claim.
    /// </summary>
    public override IEnumerator PerformAsCoroutine()
    {
        // Step 1: Generate track levels
        ChapterLayoutController.mainTrack.GenerateLevels();
        yield return null;

        // Step 2. Generate Content of last Level
        GenerateContentOfLastLevel();
        yield return null;

        // Step 3: Connect levels so the player can travel between them during the journey
        ChapterLayoutController.mainTrack.ConnectLevelsOfBranch();

        if (ChapterLayoutController.bottomBranch)
        {
            ChapterLayoutController.bottomBranch.GenerateLevels();
            ChapterLayoutController.bottomBranch.ConnectLevelsOfBranch();
            yield return null;
        }

        if (ChapterLayoutController.topBranch)
        {
            ChapterLayoutController.topBranch.GenerateLevels();
            ChapterLayoutController.topBranch.ConnectLevelsOfBranch();
            yield return null;
        }

        // Step 4. Generate the final boss battle
        if (Chapter.layoutController.hasBossLevel)
        {
            // The boss goes on the last free level of the main track. If FreeLevels is empty,
            // Last() throws.
            yield return BasicManager<Game>.instance.StartCoroutine(GenerateBossBattleAsCoroutine(ChapterLayoutController.mainTrack.FreeLevels.Last()));
        }


        // Step 6. Generate special event levels
        CreateSpecialLevels();


        // Step 7. Fill remaning levels with battles
        yield return BasicManager<Game>.instance.StartCoroutine(FillRemainingLevelsWithBattlesAsCoroutine());
    }

    /// <summary>
    /// Decides the final level of the chapter. Act 0 chapter 2 in the demo scope gets the
    /// end-of-demo happening. Act 0 chapter 3 gets a camp when the scope is a playtest or the
    /// second act is available, and the end-of-run happening otherwise. Act 1 chapter 4 gets the
    /// end-of-run happening. Every other chapter ends in a camp.
    /// </summary>
    protected void GenerateContentOfLastLevel()
    {
        Level lastLevel = Chapter.layoutController.LastLevel;

        // The end of the demo: place the end-of-demo happening in the final level of ch 2
        if (Chapter.Act.ID == 0 && Chapter.ID == 2 && BasicManager<ScopeManager>.instance.ContentScope == ContentScope.Demo)
        {
            lastLevel.Content = Chapter.layoutController.LastLevel.gameObject.AddComponent<LevelContentHappening>();
            lastLevel.Content.code = "happening-endofdemo";
        }

        // The end of the first act
        else if (Chapter.Act.ID == 0 && Chapter.ID == 3)
        {
            if (BasicManager<ScopeManager>.instance.CharacterScope == GameScope.Playtest || IsSecondActAvailable)
            {
                lastLevel.Content = lastLevel.gameObject.AddComponent<LevelContentCampVisit>();
            }
            else
            {
                lastLevel.Content = lastLevel.gameObject.AddComponent<LevelContentHappening>();
                lastLevel.Content.code = "happening-endofrun";
            }
            return;
        }


        // The end of act 1
        else if (Chapter.Act.ID == 1 && Chapter.ID == 4)
        {
            lastLevel.Content = lastLevel.gameObject.AddComponent<LevelContentHappening>();
            lastLevel.Content.code = "happening-endofrun";
        }

        // Else, put a camp here
        else
        {
            lastLevel.Content = lastLevel.gameObject.AddComponent<LevelContentCampVisit>();
        }
    }

    /// <summary>
    /// Places up to three special levels. The store goes on a random track. A happening goes on a
    /// different track, but only if the store was placed. A second happening goes on any special
    /// level that is still empty. With a single track, only the store can be placed.
    /// </summary>
    protected void CreateSpecialLevels()
    {
        Level specialLevel1 = null;
        Level specialLevel2 = null;
        Level specialLevel3 = null;

        // One special level
        ChapterTrack track = ChapterLayoutController.Tracks().RandomElement(); ;
        if (track.GetPossibleSpecialLevels().Count > 0)
        {
            specialLevel1 = track.GetPossibleSpecialLevels().RandomElement();
            specialLevel1.Content = specialLevel1.gameObject.AddComponent<LevelContentStoreModular>();
        }

        // More than one track and one special level
        if (ChapterLayoutController.Tracks().Count > 1)
        {

            // More than one track, up to two special levels
            track = ChapterLayoutController.Tracks().Where(x => x != track).ToList().RandomElement();

            // Level special option for the different track
            if (specialLevel1 != null)
            {
                specialLevel2 = track.GetPossibleSpecialLevels().RandomElement();
            }

            if (specialLevel2 != null)
            {
                // Create and establish it
                LevelContentHappening happeningContent = specialLevel2.gameObject.AddComponent<LevelContentHappening>();
                specialLevel2.Content = happeningContent;
                new HappeningGenerationOperation(Chapter, happeningContent).Perform();
            }

            specialLevel3 =
                ChapterLayoutController
                    .Tracks()
                    .SelectMany(x => x.GetPossibleSpecialLevels())
                    .Where(x => x.Content == null)
                    .ToList()
                    .RandomElement();

            // Level special option for the different track
            if (specialLevel3 != null)
            {
                // Create and establish it
                LevelContentHappening happeningContent = specialLevel3.gameObject.AddComponent<LevelContentHappening>();
                specialLevel3.Content = happeningContent;
                new HappeningGenerationOperation(Chapter, happeningContent).Perform();
            }
        }
    }

    /// <summary>
    /// Gives every empty level a battle. All levels that share an ID across branches get the same
    /// composition. A composition is taken out of the pool once used, and the pool is refilled from
    /// the filtered list when it runs dry.
    /// </summary>
    protected IEnumerator FillRemainingLevelsWithBattlesAsCoroutine()
    {
        List<DataObjectEnemySquadComposition> compositions = EnemySquadCompositions;

        List<Level> emptyLevels = GetListOfEmptyLevelsOnAllBranches(ChapterLayoutController); 

        if (!emptyLevels.Any()) yield break;

        // Each level has one battle
        for (int i = 0; i <= emptyLevels.Max(x => x.ID); i++)
        {      
            // If the chapter has no composition with a positive chance, the refill is also empty
            // and PickComposition throws on options[0].
            if (compositions.Count == 0)
            {
                compositions = EnemySquadCompositions;
            }

            var pickedComposition = PickComposition(compositions);

            // Remove Composition from pool. Each enemy composition should be used once per chapter; then we refresh the pool
            compositions.Remove(pickedComposition);

            // Create a battle on all nodes with this level ID
            foreach (Level level in emptyLevels.Where(x => x.ID == i))
            {
                yield return BasicManager<Game>.instance.StartCoroutine(GenerateBattleAsCoroutine(level, pickedComposition));
            }
        }
    }

    protected List<Level> GetListOfEmptyLevelsOnAllBranches(ChapterLayoutController layoutController)
    {
        // Join all available levels
        IEnumerable<Level> allLevels = layoutController.mainTrack.Levels;

        if (layoutController.bottomBranch != null)
        {
            allLevels = allLevels.Concat(layoutController.bottomBranch.Levels);
        }

        if (layoutController.topBranch != null)
        {
            allLevels = allLevels.Concat(layoutController.topBranch.Levels);
        }

        // Only levels with null Content are returned, sorted by ascending ID.
        return allLevels.Where(x => x.Content == null).OrderBy(x => x.ID).ToList();
    }

    /// <summary>
    /// Boss content is set on the level before the generation coroutine runs. The operation itself
    /// is attached only once the coroutine has finished.
    /// </summary>
    IEnumerator GenerateBossBattleAsCoroutine(Level bossLevel)
    {
        GameObject battleObject = GameObject.Instantiate<GameObject>(BasicManager<BattleManager>.instance.battlePrefab);
        battleObject.transform.SetParent(bossLevel.transform);

        LevelContentBattle battleContent = battleObject.GetComponent<LevelContentBattle>();
        bossLevel.Content = battleContent;

        BossBattleGenerationOperation bossBattleGenerationOperation = new BossBattleGenerationOperation(battleContent);
        
        yield return BasicManager<Game>.instance.StartCoroutine(bossBattleGenerationOperation.PerformAsCoroutine());

        (bossLevel.Content as LevelContentBattle).battleGenerationOperation = bossBattleGenerationOperation;
    }

    IEnumerator GenerateBattleAsCoroutine(Level level, DataObjectEnemySquadComposition composition)
    {
        GameObject battleObject = GameObject.Instantiate<GameObject>(BasicManager<BattleManager>.instance.battlePrefab);
        battleObject.transform.SetParent(level.transform);

        LevelContentBattle battleContent = battleObject.GetComponent<LevelContentBattle>();
        level.Content = battleContent;

        BattleGenerationOperation battleGenerationOperation = new BattleGenerationOperation(battleContent, composition);

        yield return BasicManager<Game>.instance.StartCoroutine(battleGenerationOperation.PerformAsCoroutine());

        LogLine("Battle generated for level " + level.ID + " with composition " + composition.code, LogType.status);

        (level.Content as LevelContentBattle).battleGenerationOperation = battleGenerationOperation;
    }

    /// <summary>
    /// Weighted pick. With chances 1, 3 and a roll of 0.5 × 4 = 2, subtracting leaves 1 and then
    /// -2, so index 1 is picked. If float error keeps the value above 0 to the end, index 0 is
    /// returned.
    /// </summary>
    DataObjectEnemySquadComposition PickComposition(List<DataObjectEnemySquadComposition> options)
    {
        // Amount of Power
        float powerSum = options.Sum(x => x.GetSpawnChance(Chapter.ID));

        // Weighted random pick algorithm: roll a random value until we reach 0
        float pickedPower = Random.value * powerSum;
        int pickedIndex = 0;

        // Iterate each 
        for (int i = 0; i < options.Count; i++)
        {
            // Reduce from the current pickable enemy and hope to reach it
            pickedPower -= options[i].GetSpawnChance(Chapter.ID);

            // If this one is it, save it and break
            if (pickedPower <= 0)
            {
                pickedIndex = i;
                break;
            }
        }

        return options[pickedIndex];
    }
}
