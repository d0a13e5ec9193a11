/*
 * A side track that leaves the main track at one level and rejoins it at a later one.
 * GenerateLevels picks both main-track levels at random and fills the slots between them.
 * ConnectLevelsOfBranch then chains the branching-off level, the branch levels and the
 * branching-in level. Loading rebuilds the branch levels and works out both junctions from the
 * stored level IDs.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ChapterTrackBranch : ChapterTrack, ISerializable
{
    public ChapterTrackMain mainTrack;
    public Level branchingOffLevel;
    public Level branchingInLevel;
    public override LayoutGroup LayoutGroup()
    {
        if (this == ChapterLayoutController().bottomBranch)
            return chapter.ChapterUI().layoutGroupBottomBranch;
        if (this == ChapterLayoutController().topBranch)
            return chapter.ChapterUI().layoutGroupTopBranch;

        return null;
    }

    public override string ToString()
    {
        if (this == ChapterLayoutController().bottomBranch)
            return chapter.ToString() + " Bottom Branch";
        if (this == ChapterLayoutController().topBranch)
            return chapter.ToString() + " Top Branch";
        return "Unknown Branch";
    }

    public override void GenerateLevels()
    {
        // Integer division happens before RoundToInt. With 7 main levels, 7/2 is 3, so the off
        // index is 0 to 2 and the in index is Range(4, 7), which gives 4 to 6. At least one slot
        // always lies between them.
        int branchingOffLevelIndex = UnityEngine.Random.Range(0, Mathf.RoundToInt(mainTrack.Levels.Count / 2));
        int branchingInLevelIndex = UnityEngine.Random.Range(Mathf.RoundToInt(mainTrack.Levels.Count / 2 + 1), mainTrack.Levels.Count);

        branchingOffLevel = mainTrack.Levels[branchingOffLevelIndex];
        branchingInLevel = mainTrack.Levels[branchingInLevelIndex];
        // Levels go only in the slots strictly between the two indices, and each level's ID equals
        // its slot index.
        for (int i = branchingOffLevelIndex + 1; i < branchingInLevelIndex; i++)
        {
            var level = BasicManager<LevelFactory>.instance.InstantiateLevel(this.chapter, this, slots[i]);
            level.ID = i;
        }
    }

    public override void ConnectLevelsOfBranch()
    {
        Level lastLevel = branchingOffLevel;
        foreach (Level level in Levels)
        {
            BasicManager<WorldGenerationManager>.instance.ConnectLevels(lastLevel, level);
            lastLevel = level;
        }
        // Closes the chain by linking the last branch level back into the main track.
        BasicManager<WorldGenerationManager>.instance.ConnectLevels(Levels.Last(), branchingInLevel);
    }

    public override void EstablishFromDataObject(DataObject dataObject)
    {
        var track = dataObject as DataObjectChapterTrack;
        // The code is restored first by the base class.
        base.EstablishFromDataObject(dataObject);
        if (track != null && track.levels != null && track.levels.Any())
        {
            // Relies on branch IDs being slot indices that match main-track level indices. Branch
            // IDs 3 and 4 leave from main level 2 and rejoin at main level 5.
            Level branchingOffLevel = mainTrack.Levels[track.levels.First().id - 1];
            foreach (DataObjectLevel dataObjectLevel in track.levels)
            {
                var newLevel = BasicManager<LevelFactory>.instance.InstantiateLevel(this, dataObjectLevel);
                // This local shadows the branchingOffLevel field and moves along the chain. The
                // fields themselves are not set here.
                if (branchingOffLevel)
                    BasicManager<WorldGenerationManager>.instance.ConnectLevels(branchingOffLevel, newLevel);
                branchingOffLevel = newLevel;
            }
            BasicManager<WorldGenerationManager>.instance.ConnectLevels(this.Levels.Last(), mainTrack.Levels[track.levels.Last().id + 1]);
        }
    }
}
