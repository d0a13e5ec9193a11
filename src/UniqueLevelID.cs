/*
 * Identifies a level by act, chapter, track and level as a dot-separated code. For example,
 * "1.2.C.3" parses to act 1, chapter 2, track "C" and level 3, and ToString rebuilds the same
 * code.
 */
using System;

public struct UniqueLevelID
{
    public int actID;
    public int chapterID;
    public string trackID;
    public int levelID;

    public UniqueLevelID (string code)
    {
        // The code needs at least four parts, with numeric first, second and fourth parts;
        // otherwise the split result is indexed out of range or Int32.Parse throws.
        var split = code.Split('.');
        actID = Int32.Parse(split[0]);
        chapterID = Int32.Parse(split[1]);
        trackID = split[2];
        levelID = Int32.Parse(split[3]);
    }

    public UniqueLevelID(Level level)
    {
        actID = level.Chapter.Act.ID;
        chapterID = level.Chapter.ID;
        // A level without a track gets the track code "C".
        if(level.Track)
        {
            trackID = level.Track.Code;
        }
        else
        {
            trackID = "C";
        }
        levelID = level.ID;
    }

    public override string ToString()
    {
        return actID.ToString() +
            "." +
            chapterID.ToString() +
            "." +
            trackID +
            "." +
            levelID.ToString();
    }
}
