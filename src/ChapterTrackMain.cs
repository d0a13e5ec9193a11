/*
 * Builds and links the chapter's main track of levels: levels are created either fresh for empty
 * slots or from saved data, and consecutive levels are chained through WorldGenerationManager.
 * Chaining follows list order, so the order of Levels or of the saved level list decides which
 * level leads to which.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class ChapterTrackMain : ChapterTrack, ISerializable
{
    #region Cache
    public override LayoutGroup LayoutGroup()
    {
        return chapter.ChapterUI().layoutGroupMainTrack;
    }

    public override List<Level> GetPossibleSpecialLevels()
    {
        // Special levels are never placed on the first, second or last level of the track.
        return base.GetPossibleSpecialLevels().Where(x => x != Levels.First() && x != Levels[1] && x != Levels[Levels.Count - 1]).ToList();
    }

    public override string ToString()
    {
        return chapter.ToString() + "Main Track";
    }
    #endregion Cache

    public override void GenerateLevels()
    {
        for (int i = 0; i < slots.Count; i++)
        {
            if (slots[i].level == null)
            {
                // Each new level gets its slot index as ID, so with slots 0 to 4 and slot 2
                // already filled, levels are created for slots 0, 1, 3 and 4.
                BasicManager<LevelFactory>.instance.InstantiateLevel(chapter, this, slots[i]).ID = i;
            }
        }
    }

    public override void ConnectLevelsOfBranch()
    {
        Level previous = null;

        foreach(Level level in Levels)
        {
            // Null on the first pass, so a track of n levels gets n−1 connections.
            if (previous)
            {
                BasicManager<WorldGenerationManager>.instance.ConnectLevels(previous, level);
            }
            previous = level;
        }
    }

    public override void EstablishFromDataObject(DataObject dataObject)
    {
        DataObjectChapterTrack chapterTrackData = dataObject as DataObjectChapterTrack;
        base.EstablishFromDataObject(dataObject);

        if (chapterTrackData != null && chapterTrackData.levels != null && chapterTrackData.levels.Any())
        {
            Level previous = null;
            foreach (DataObjectLevel level in chapterTrackData.levels)
            {
                Level levelNew = BasicManager<LevelFactory>.instance.InstantiateLevel(this, level);
                if (previous)
                {
                    BasicManager<WorldGenerationManager>.instance.ConnectLevels(previous, levelNew);
                }
                previous = levelNew;
            }
        }
    }
}
