/*
 * Holds one chapter's layout: a main track, optional top and bottom branch tracks, a camp entry
 * level and a last level. Tracks and Levels give flat views of these parts. Saving and loading go
 * through DataObjectChapter, with each part reading or writing its own section.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;

public class ChapterLayoutController : MonoBehaviour
{
    [SerializeField] Chapter chapter;
    public ChapterTrackMain mainTrack;
    public ChapterTrackBranch bottomBranch;
    public ChapterTrackBranch topBranch;

    /// <summary>
    /// Null branches are dropped, so a chapter without branches gives only the main track.
    /// </summary>
    public List<ChapterTrack> Tracks() => new List<ChapterTrack> { mainTrack, bottomBranch, topBranch }.Where(x => x != null).ToList();
    /// <summary>
    /// Example: track levels with IDs 3, 1, 2 give [LastLevel, comingFromCamp, 1, 2, 3]. The two
    /// prepended entries are not null-filtered.
    /// </summary>
    public List<Level> Levels() => Tracks().SelectMany(x => x.Levels).OrderBy(x => x.ID).Prepend(this.comingFromCamp).Prepend(this.LastLevel).ToList();
    public Level comingFromCamp;
    /// <summary>
    /// The attribute loads values that were serialized under the field name "returnToCamp" into
    /// this field.
    /// </summary>
    [SerializeField, FormerlySerializedAs("returnToCamp")] Level _lastLevel;
    public Level LastLevel
    {
        // The setter also points the level's Chapter at this chapter. Assigning _lastLevel
        // directly skips that.
        get => _lastLevel; set
        {
            _lastLevel = value;
            if (_lastLevel)
                _lastLevel.Chapter = chapter;
        }
    }
    public bool hasBossLevel;

    public void ConnectLevelsToCamp()
    {
        // Links the camp to the first main-track level, and the last main-track level to
        // LastLevel.
        BasicManager<WorldGenerationManager>.instance.ConnectLevels(comingFromCamp, mainTrack.Levels.FirstOrDefault());
        BasicManager<WorldGenerationManager>.instance.ConnectLevels(mainTrack.Levels.LastOrDefault(), LastLevel);
    }


    public void EstablishFromDataObject(DataObject dataObject)
    {
        var layout = dataObject as DataObjectChapter;
        // Sections missing from the data are skipped. LastLevel must already exist when the data
        // has one, while the other targets are null-checked.
        if (layout.lastLevel != null)
            LastLevel.EstablishFromDataObject(layout.lastLevel);
        if (layout.levelComingFromCamp != null)
            comingFromCamp?.EstablishFromDataObject(layout.levelComingFromCamp);
        if (layout.mainTrack != null)
            mainTrack?.EstablishFromDataObject(layout.mainTrack);
        if (layout.topBranch != null)
            topBranch?.EstablishFromDataObject(layout.topBranch);
        if (layout.bottomBranch != null)
            bottomBranch?.EstablishFromDataObject(layout.bottomBranch);
    }

    public DataObject ToDataObject(DataObject dataObject)
    {
        var layout = dataObject as DataObjectChapter;
        // The camp, last level and main track are always written. The branches are written only
        // when they exist.
        layout.levelComingFromCamp = comingFromCamp.ToDataObject(new DataObjectLevel()) as DataObjectLevel;
        layout.lastLevel = LastLevel.ToDataObject(new DataObjectLevel()) as DataObjectLevel;
        layout.mainTrack = mainTrack.ToDataObject(new DataObjectChapterTrack()) as DataObjectChapterTrack;
        if (topBranch)
            layout.topBranch = topBranch.ToDataObject(new DataObjectChapterTrack()) as DataObjectChapterTrack;
        if (bottomBranch)
            layout.bottomBranch = bottomBranch.ToDataObject(new DataObjectChapterTrack()) as DataObjectChapterTrack;
        return layout;
    }
}
