/*
 * An act is an ordered list of chapters, shown on the world map through an ActRider representation
 * and saved and loaded through DataObjectAct. Click looks at the lock config and does one of three
 * things: it rattles the rider when the act cannot be entered, it runs the unlock sequence, or it
 * makes this the WorldManager's current act. The unlock sequence ends with the first chapter's
 * camp level marked complete and a save. Loading builds the chapters through the ChapterFactory
 * and links each chapter's levels to its camp before the chapters are joined.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Act : Basic, IRepresentable, IHasFMODSound, IClickable, IHasName, ISerializable
{
    [SerializeField] protected RepresentationConfig representationConfig;
    public RepresentationConfig RepresentationConfig => representationConfig;
    public FMODSoundConfig fMODSoundConfig;
    public FMODSoundConfig SoundConfig => fMODSoundConfig;

    public ActLockConfig lockConfig;

    public bool isHidden;

    public bool isComplete;


    /// <summary>
    /// Use this instead of writing isComplete directly, so that LevelChanged listeners get told.
    /// </summary>
    public void SetIsComplete()
    {
        isComplete = true;
        BasicManager<WorldManager>.instance.LevelChanged.Invoke();
    }

    public bool IsActive()
    {
        return BasicManager<WorldManager>.instance.CurrentAct == this;
    }

    /// <summary>
    /// This is the first representation that is an ActRider, or null if there is none.
    /// </summary>
    public ActRider Rider => (RepresentationConfig.Representations.Find(x => x is ActRider)) as ActRider;

    /// <summary>
    /// Returns null for the last chapter. A chapter not in the list makes IndexOf return -1, so the
    /// first chapter comes back.
    /// </summary>
    public Chapter GetNextChapter(Chapter chapter)
    {
        if (chapter == Chapters.Last())
            return null;
        return Chapters[Chapters.IndexOf(chapter) + 1];
    }

    public override string ToString()
    {
        return $"Act {ID}";
    }
    public int chaptersPerAct;

    public List<Chapter> Chapters = new();
    /// <summary>
    /// Add chapters only through here, so that each chapter's Act back-reference matches this list.
    /// </summary>
    public void AddChapter(Chapter newChapter)
    {
        Chapters.Add(newChapter);
        newChapter.Act = this;
    }

    public override string Name() => ("name-" + Code).Localize();

    public void Click()
    {
        // && binds tighter than ||. So the click is refused when the act is forbidden, or when it
        // is locked and cannot be unlocked yet.
        if (lockConfig.IsForbidden || lockConfig.UnlockStatus == UnlockStatus.locked && !lockConfig.CanBeUnlocked())
        {
            Rider.SoundConfig?.Play("locked");
            Rider.SoundConfig?.Play("error");
            Rider.Animator.SetTrigger("Rattle");
            return;
        }
        // At this point the act is either locked but unlockable, which runs the unlock sequence,
        // or unlocked. An unlocked act only changes anything when it is not already current.
        if (lockConfig.UnlockStatus == UnlockStatus.locked && lockConfig.CanBeUnlocked())
            StartCoroutine(UnlockAndSetToAct());
        else if (lockConfig.UnlockStatus == UnlockStatus.unlocked && !IsActive())
            BasicManager<WorldManager>.instance.CurrentAct = this;
        else if (lockConfig.UnlockStatus == UnlockStatus.unlocked && IsActive())
            return;
    }

    public IEnumerator UnlockAndSetToAct()
    {
        // Saving is off for the whole sequence and turned back on just before the explicit SaveRun
        // at the end.
        BasicManager<SavegameManager>.instance.IsSavingTemporarilyIllegal = true;
        yield return StartCoroutine(lockConfig.Unlock());
        BasicManager<WorldManager>.instance.CurrentAct = this;
        // Needs at least one chapter. The current level becomes that chapter's camp level.
        BasicManager<WorldManager>.instance.CurrentLevel = this.Chapters.First().layoutController.comingFromCamp;
        yield return StartCoroutine(BasicManager<SceneManager>.instance.RefreshScenes());
        // Rebuilds the chapter layout group right away, so the refreshed scenes are laid out
        // before LevelChanged listeners run.
        LayoutRebuilder.ForceRebuildLayoutImmediate(BasicManager<ScreenManager>.instance.levelScreen.chapterLayoutGroup.GetComponent<RectTransform>());
        BasicManager<WorldManager>.instance.LevelChanged.Invoke();
        // After a 0.8 second pause, the camp level is marked complete and plays its "complete"
        // sound.
        yield return BasicManager<TimingManager>.instance.WaitForSeconds(0.8f);
        this.Chapters.First().layoutController.comingFromCamp.Completion = LevelCompletionStatus.complete;
        this.Chapters.First().layoutController.comingFromCamp.SoundConfig.Play("complete");
        BasicManager<SavegameManager>.instance.IsSavingTemporarilyIllegal = false;
        BasicManager<SavegameManager>.instance.SaveRun();
    }

    public void EstablishFromDataObject(DataObject dataObject)
    {
        var act = dataObject as DataObjectAct;
        foreach (DataObjectChapter dataObjectChapter in act.chapters)
        {
            var newChapter = BasicManager<ChapterFactory>.instance.InstantiateChapter(dataObjectChapter);
            AddChapter(newChapter);
        }
        // This runs only after all chapters have been added, so every chapter exists before camps
        // are linked.
        foreach (Chapter chapter in Chapters)
        {
            chapter.layoutController.ConnectLevelsToCamp();
        }
        isComplete = act.isComplete;
        lockConfig.UnlockStatus = act.UnlockStatus;
        BasicManager<WorldGenerationManager>.instance.ConnectChapters(this);
    }

    public DataObject ToDataObject(DataObject dataObject)
    {
        // Chapters are appended to act.chapters, so the caller should pass a fresh DataObjectAct.
        var act = dataObject as DataObjectAct;
        act.id = ID;
        foreach (Chapter chapter in Chapters)
        {
            act.chapters.Add(chapter.ToDataObject(new DataObjectChapter()) as DataObjectChapter);
        }
        act.isComplete = isComplete;
        act.UnlockStatus = lockConfig.UnlockStatus;
        return act;
    }
}
