/*
 * Creates Level objects from levelPrefab under a chapter track. Each new level is parented to the
 * track, given its chapter and added to track.Levels before it is set into a slot. The data
 * overload then applies saved level state last.
 */
using UnityEngine;

public class LevelFactory : BasicManager<LevelFactory>
{
    public GameObject levelPrefab;
    public GameObject levelPrefabLastLevel;
    
    public Level InstantiateLevel(ChapterTrack track, DataObjectLevel levelData)
    {
        // The slot is the one whose ID equals levelData.id. Find gives null when none matches, and
        // that null is passed on to SetToSlot.
        Level level = InstantiateLevel(track.chapter, track, track.slots.Find((ChapterTrackLevelSlotUI x) => x.ID == levelData.id));
        level.EstablishFromDataObject(levelData);
        return level;
    }

    public Level InstantiateLevel(Chapter chapter, ChapterTrack track, ChapterTrackLevelSlotUI slot)
    {
        Level level = InstantiateLevel(chapter, track);
        level.SetToSlot(track, slot);
        return level;
    }

    protected Level InstantiateLevel(Chapter chapter, ChapterTrack track)
    {
        GameObject gameObject = Object.Instantiate(levelPrefab);
        Transform transform = gameObject.transform;
        transform.SetParent(track.transform);
        Level component = gameObject.GetComponent<Level>();
        component.Chapter = chapter;
        // Registering here means every level made through this factory appears in the track's
        // Levels list.
        track.Levels.Add(component);
        return component;
    }
}
