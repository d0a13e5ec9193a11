/*
 * Level content that cannot be reentered; it starts a camp visit sequence for the previous
 * chapter's last level.
 */
using System;
using System.Linq;
using UnityEngine;

[Serializable]
public class LevelContentReturnFromCamp : LevelContent
{
    public override bool CanBeReentered
    {
        get { return false; }
    }

    public override void Realize()
    {
        base.Realize();
        GameObject levelSequenceCampVisitCreation = new GameObject("LevelSequence CampVisit");
        levelSequenceCampVisitCreation.transform.SetParent(BasicManager<RunManager>.instance.currentRun.transform);
        LevelSequenceCampVisit levelSequenceCampVisit = levelSequenceCampVisitCreation.AddComponent<LevelSequenceCampVisit>();
        levelSequenceCampVisit.SequenceTree = new SequenceTree(levelSequenceCampVisit);

        this.Level.levelSequence = levelSequenceCampVisit;
        // The chapter is found across all acts by an ID one less than this level's chapter. For
        // chapter 3 the sequence uses chapter 2's last level, while this level still holds the
        // sequence.
        levelSequenceCampVisit.Level = BasicManager<WorldManager>.instance.Acts.SelectMany(x => x.Chapters).ToList().Find(x => x.ID == this.Level.Chapter.ID - 1).layoutController.LastLevel;

        BasicManager<SequenceQueue>.instance.StartCoroutine(levelSequenceCampVisit.Resolve());
    }
}
