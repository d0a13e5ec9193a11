/*
 * Level component for one slot on a chapter track. It holds the content that runs when the level
 * is entered and its completion status, and it decides whether a click may enter it by comparing
 * itself with the world manager's current level. Entering marks it loading, makes it current,
 * refreshes scenes and realizes the content; completing it scores it and saves the run. Saving and
 * loading map the content component to exactly one of the battle, happening, store or camp-visit
 * fields of a DataObjectLevel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Level : Basic, IRepresentable, IHasFMODSound, IClickable, ISerializable
{
    [SerializeField]
    protected RepresentationConfig representationConfig;

    [SerializeField]
    private FMODSoundConfig soundConfig;
    #region Getters Setters
    public RepresentationConfig RepresentationConfig
    {
        get { return representationConfig; }
    }

    public FMODSoundConfig SoundConfig
    {
        get { return soundConfig; }
    }

    public TimingLevel timingLevel;

    public Chapter Chapter;

    public ChapterTrack Track;

    public ChapterTrackLevelSlotUI LevelSlot;

    [SerializeField]
    protected LevelContent _content;

    [SerializeField]
    protected LevelCompletionStatus _completion;

    public LevelSequence levelSequence;

    public List<Level> NextLevels = new List<Level>();

    public event System.Action ContentChanged;
    public LevelContent Content
    {
        get { return _content; }
        set
        {
            _content = value;

            // Gives the content a back-reference to this level. Assigning null skips that step but
            // still raises ContentChanged.
            if (_content != null)
            {
                _content.Level = this;
            }
            ContentChanged?.Invoke();
        }
    }

    public event System.Action CompletionChanged;

    public LevelCompletionStatus Completion
    {
        get
        {
            return _completion;
        }
        set
        {
            _completion = value;
            // Events fire on every assignment, even when the status is unchanged. The world
            // manager is notified too, so it must exist whenever completion is set, loading
            // included.
            CompletionChanged?.Invoke();
            BasicManager<WorldManager>.instance.LevelChanged.Invoke();
        }
    }

    public bool IsComplete()
    {
        return Completion == LevelCompletionStatus.complete;
    }

    public LevelUI LevelUI
    {
        // Returns the first LevelUI representation, or null when there is none.
        get { return RepresentationConfig.Representations.Find(x => x is LevelUI) as LevelUI; }
    }

    public UniqueLevelID GetUniqueLevelId()
    {
        return new UniqueLevelID(this);
    }
    #endregion Getters Setters

    #region Entry
    public bool CanBeEntered()
    {
        // Needs content and a status other than loading, plus any one of: cheat mode, being the
        // current unfinished level, being a next level of a completed current level, or being a
        // completed current level whose content allows re-entry. The | operator evaluates all four
        // of those checks.
        return this.Content != null
            && Completion != LevelCompletionStatus.loading
            && (BasicManager<CheatManager>.instance.CheatMode | IsUncompletedCurrentLevel()| IsNextOptionOfCompleteLevel() | IsPreviousOptionThatCanBeReEntered());
    }

    protected bool IsUncompletedCurrentLevel()
    {
        return BasicManager<WorldManager>.instance.CurrentLevel == this && !BasicManager<WorldManager>.instance.CurrentLevel.IsComplete();
    }

    protected bool IsNextOptionOfCompleteLevel()
    {
        return BasicManager<WorldManager>.instance.CurrentLevel != null && !IsComplete() && BasicManager<WorldManager>.instance.CurrentLevel.IsComplete() && BasicManager<WorldManager>.instance.CurrentLevel.NextLevels.Contains(this);
    }

    protected bool IsPreviousOptionThatCanBeReEntered()
    {
        return BasicManager<WorldManager>.instance.CurrentLevel == this && IsComplete() && this.Content.CanBeReentered;
    }

    public void SetToSlot(ChapterTrack track, ChapterTrackLevelSlotUI slot)
    {
        this.LevelSlot = slot;
        this.Track = track;
        // Links level and slot both ways, so the slot UI can reach its level.
        LevelSlot.level = this;
    }
    #endregion Entry
    public void Click()
    {
        if (!CanBeEntered())
        {
            this.SoundConfig?.Play("error");
            BasicManager<MessagingManager>.instance.CreateScreenMessage(BasicManager<ScreenManager>.instance.levelScreen, MessageType.error, this, "error-levelnotviable");
            return;
        }
        StartCoroutine(Enter());
    }
    #region Completion
    public void Complete()
    {
        // Completion is set before saving, so the saved run records this level as complete.
        Completion = LevelCompletionStatus.complete;
        BasicManager<RunManager>.instance.currentRun.ScoreData.ScorePointsFromLevels++;
        BasicManager<StatsManager>.instance.LevelsCompleted.Increment(1);
        this.SoundConfig.Play("complete");

        BasicManager<SavegameManager>.instance.SaveRun();
    }
    #endregion Completion
    public virtual IEnumerator Enter()
    {
        // Setting loading first makes CanBeEntered false, so further clicks are refused while
        // scenes refresh.
        this.Completion = LevelCompletionStatus.loading;
        BasicManager<WorldManager>.instance.CurrentLevel = this;

        yield return StartCoroutine(BasicManager<SceneManager>.instance.RefreshScenes());

        if (Content != null)
        {
            // Content is realized only after the scene refresh coroutine has finished.
            Content.Realize();
        }
        else
        {
            Debug.LogError("[Level] Level " + GetUniqueLevelId().ToString() + " has no content to realize", this);
        }
    }

    #region DataTransportation
    public override string ToString()
    {
        return Chapter.ToString() + ", " + ID.ToString();
    }

    public void EstablishFromDataObject(DataObject dataObject)
    {
        DataObjectLevel dataObjectLevel = dataObject as DataObjectLevel;

        // An ID of 0 in the data keeps the level's existing ID.
        if (dataObjectLevel.id != 0)
        {
            ID = dataObjectLevel.id;
        }

        // Goes through the setter, so loading raises the completion events and notifies the world
        // manager.
        Completion = dataObjectLevel.completionStatus;

        // Checked in the order battle, happening, camp visit, store. Only the first non-null
        // payload is used, and with none the content stays unchanged.
        if (dataObjectLevel.battle != null)
        {
            // Battle content comes from the battle manager's prefab as a child object, while the
            // other kinds are added as components on this level's own GameObject.
            GameObject battleContentObject = GameObject.Instantiate(BasicManager<BattleManager>.instance.battlePrefab);
            battleContentObject.transform.SetParent(this.transform);
            this.Content = battleContentObject.GetComponent<LevelContentBattle>();
            this.Content.EstablishFromDataObject(dataObjectLevel.battle);
        }
        else if (dataObjectLevel.happening != null)
        {
            this.Content = this.gameObject.AddComponent<LevelContentHappening>();
            Content.EstablishFromDataObject(dataObjectLevel.happening);
        }

        else if (dataObjectLevel.campVisit != null)
        {
            this.Content = this.gameObject.AddComponent<LevelContentCampVisit>();
            Content.EstablishFromDataObject(dataObjectLevel.campVisit);
        }
        else if (dataObjectLevel.storeModular != null)
        {
            this.Content = this.gameObject.AddComponent<LevelContentStoreModular>();
            Content.EstablishFromDataObject(dataObjectLevel.storeModular);
        }
    }

    public DataObject ToDataObject(DataObject dataObject)
    {
        DataObjectLevel dataObjectLevel = dataObject as DataObjectLevel;
        dataObjectLevel.id = ID;
        dataObjectLevel.completionStatus = Completion;

        // Only the field matching the content's type is filled; with no content, none of the four
        // is set.
        if (this.Content != null && this.Content is LevelContentBattle)
        {
            dataObjectLevel.battle = this.Content.ToDataObject(new DataObjectLevelContentBattle()) as DataObjectLevelContentBattle;
        }
        else if (this.Content != null && this.Content is LevelContentHappening)
        {
            dataObjectLevel.happening = this.Content.ToDataObject(new DataObjectLevelContentHappening()) as DataObjectLevelContentHappening;
        }
        else if (this.Content != null && this.Content is LevelContentStoreModular)
        {
            dataObjectLevel.storeModular = this.Content.ToDataObject(new DataObjectLevelContentStoreModular()) as DataObjectLevelContentStoreModular;
        }
        else if (this.Content != null && this.Content is LevelContentCampVisit)
        {
            dataObjectLevel.campVisit = this.Content.ToDataObject(new DataObjectLevelContentCampVisit()) as DataObjectLevelContentCampVisit;
        }

        return dataObjectLevel;
    }
    #endregion DataTransportation
}
