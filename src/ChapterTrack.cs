/*
 * Base for a chapter track: a row of level slots whose filled entries make up the track's levels.
 * Subclasses supply slot and level generation and a layout group. By default, level linking chains
 * the levels in slot order. Saving writes the track code and every level, and loading restores
 * only the code.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public abstract class ChapterTrack : Basic, ISerializable
{
    public Chapter chapter;

    public ChapterLayoutController ChapterLayoutController() => chapter.layoutController;

    public List<ChapterTrackLevelSlotUI> slots = new();

    /// <summary>
    /// Keeps slot order and skips empty slots.
    /// </summary>
    public virtual List<Level> Levels => slots.Where(x => x.level).Select(x => x.level).ToList();
    public List<Level> FreeLevels => Levels.Where(x => !x.Content).ToList();
    /// <summary>
    /// Candidates for special levels are the levels with no content, minus the camp and last
    /// levels.
    /// </summary>
    public virtual List<Level> GetPossibleSpecialLevels() => FreeLevels.Except(new List<Level> { this.ChapterLayoutController().comingFromCamp, this.ChapterLayoutController().LastLevel }).ToList();
    public virtual LayoutGroup LayoutGroup() => null;
    public override void Start()
    {
        base.Start();
        // The GameObject is renamed after base.Start runs, using the subclass's ToString.
        name = ToString();
    }
    public virtual void GenerateLevelSlots()
    {
    }
    public virtual void GenerateLevels()
    {
    }

    public virtual void ConnectLevelsOfBranch()
    {
        // Links each consecutive pair. For levels A, B, C this links A to B and then B to C.
        Level lastLevel = null;
        foreach (Level level in Levels)
        {
            if (lastLevel)
            {
                BasicManager<WorldGenerationManager>.instance.ConnectLevels(lastLevel, level);
            }
            lastLevel = level;
        }
    }
    public virtual void EstablishFromDataObject(DataObject dataObject)
    {
        var track = dataObject as DataObjectChapterTrack;
        // The existing code is kept when the data has none. Levels are not restored here.
        if (track != null && track.code != null)
            this.Code = track.code;
    }
    public DataObject ToDataObject(DataObject dataObject)
    {
        var track = dataObject as DataObjectChapterTrack;
        track.code = this.Code;
        foreach (Level level in Levels)
        {
            track.levels.Add(level.ToDataObject(new DataObjectLevel()) as DataObjectLevel);
        }
        return track;
    }
}
