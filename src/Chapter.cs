/*
 * Chapter component of a run that sits under an Act, holds the enemy squad compositions for its
 * levels and a layout controller, derives difficulty and costs from its ID, and reports analytics
 * when completed. Loading and saving copy the ID, code and compositions, then pass the same data
 * object on to the layout controller.
 */
using DG.Tweening;
using FMODUnity;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Chapter : Basic, IRepresentable, IHasName, ISerializable
{
    [SerializeField] protected RepresentationConfig representationConfig;
    public RepresentationConfig RepresentationConfig => representationConfig;
    public ChapterUILevelScreen ChapterUI() => RepresentationConfig.Representations.Find(x => x is ChapterUILevelScreen) as ChapterUILevelScreen;
    public List<NaturalDisaster> naturalDisasters = new();
    [SerializeField] Act _act;
    public Act Act { get => _act; set => _act = value; }


    public List<DataObjectEnemySquadComposition> EnemySquadCompositions = new List<DataObjectEnemySquadComposition>();
    public DataObjectEnemySquadComposition bossSquadComposition = new DataObjectEnemySquadComposition();
    public Scene backdrop;
    public ChapterContentGenerationOperation ContentGenerationOperation;
    public ChapterLayoutController layoutController;

    [SerializeField] protected bool _isComplete = false;
    public int Difficulty(DifficultyConfiguration difficultyConfiguration)
    {
        // Difficulty grows linearly from the first chapter. With a base of 2 and growth of 1.5,
        // chapter 1 gives 2 and chapter 3 gives 2 + 1.5 × 2 = 5, rounded to the nearest int.
        return Mathf.RoundToInt(difficultyConfiguration.baseStartingDifficulty + difficultyConfiguration.baseDifficultyGrowthPerChapter * (ID - 1));
    }

    public bool IsComplete
    {
        get => _isComplete;
        set
        {
            _isComplete = value;
            // Analytics fire on every assignment of true, not only on a change, and they read the
            // current run, so a run must exist whenever a chapter is marked complete.
            if (_isComplete)
            {
                AnalyticsManager.instance.SendAnalyticsEvent("finishedChapter", new Dictionary<string, object>{
                    {"chapterCode", Code},
                    {"chapterID", ID},
                    {"duration", BasicManager<RunManager>.instance.currentRun.timer.TimeInMinutesRounded()},
                    {"handicap", BasicManager<RunManager>.instance.currentRun.RunHandicap.BattleRatingHandicap },
                    {"plasma", BasicManager<RunManager>.instance.currentRun.economy.Plasma }
                });
            }
        }
    }

    /// <summary>
    /// False when no Act is set; otherwise true only for the chapter whose ID equals the act's
    /// chapter count.
    /// </summary>
    public bool IsLastChapterOfAct => Act && ID == Act.chaptersPerAct;
    public int ReviveCost() => ID + 2;
    /// <summary>
    /// Integer division with a floor of one: chapter 1 gives 1 and chapter 5 gives 2.
    /// </summary>
    public int HealByOneCost() => Mathf.Max(1, ID / 2);

    public override void Awake()
    {
        base.Awake();
    }

    public override string Name() => ("name-" + Code).Localize();

    public virtual List<Tuple<string, string>> GetDynamicStrings() => new List<Tuple<string, string>>();

    public override void Start()
    {
        base.Start();
        name = "Chapter " + ID.ToString() + ": " + Code;
        // Act must be assigned before Start runs, since the chapter is moved under the act's
        // transform here.
        transform.SetParent(Act.transform);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (Act.Chapters.Contains(this))
            Act.Chapters.Remove(this);
    }

    public override string ToString()
    {
        return Act.ToString() + ", Chapter " + ID.ToString();
    }

    public void EstablishFromDataObject(DataObject dataObject)
    {
        var chapter = dataObject as DataObjectChapter;
        ID = chapter.id;
        Code = chapter.code;
        EnemySquadCompositions = chapter.enemySquadCompositions;
        // Without a boss level, the existing boss composition is kept and the saved one is
        // ignored; ToDataObject applies the same rule when writing.
        if (layoutController.hasBossLevel)
            bossSquadComposition = chapter.bossSquadComposition;
        layoutController.EstablishFromDataObject(dataObject);
    }

    public DataObject ToDataObject(DataObject dataObject)
    {
        var chapter = dataObject as DataObjectChapter;
        chapter.id = ID;
        chapter.code = Code;
        chapter.enemySquadCompositions = EnemySquadCompositions;
        if (layoutController.hasBossLevel)
            chapter.bossSquadComposition = bossSquadComposition;
        layoutController.ToDataObject(chapter);
        return chapter;
    }


}
