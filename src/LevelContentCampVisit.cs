/*
 * Camp visit level content that can be reentered and allows healing. Realizing it marks its
 * chapter complete and starts a LevelSequenceCampVisit for its level.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelContentCampVisit : LevelContent, ISerializable
{
    public override bool CanBeReentered
    {
        get { return true; }
    }

    public override bool AllowsHealing 
    { 
        get { return true; }
    }

    public override void Realize()
    {
        base.Realize();

        if(!Chapter.IsComplete)
        {
            Chapter.IsComplete = true;
        }
        GameObject levelSequenceCampVisitCreation = new GameObject("LevelSequence CampVisit");
        // The sequence object lives under the current run and is resolved as a coroutine on
        // SequenceQueue.
        levelSequenceCampVisitCreation.transform.SetParent(BasicManager<RunManager>.instance.currentRun.transform);
        LevelSequenceCampVisit levelSequenceCampVisit = levelSequenceCampVisitCreation.AddComponent<LevelSequenceCampVisit>();
        levelSequenceCampVisit.SequenceTree = new SequenceTree(levelSequenceCampVisit);

        Level.levelSequence = levelSequenceCampVisit;
        levelSequenceCampVisit.Level = Level;

        BasicManager<SequenceQueue>.instance.StartCoroutine(levelSequenceCampVisit.Resolve());
    }
}
