/*
 * Tracks the game's acts and which act and level are current, raising LevelChanged when they
 * change, and saves or restores that state through world data objects. A level is found by a
 * UniqueLevelID that names its act and chapter and is resolved through the chapter's layout
 * controller. Restoring loads each act's saved data, then sets the current act and level and
 * refreshes scenes. Saving writes every act plus the current act ID and a level ID string.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

public class WorldManager : BasicManager<WorldManager>, ISerializable
{
    [SerializeField] [FormerlySerializedAs("currentAct")]
    private Act _currentAct;

    [FormerlySerializedAs("acts")] public List<Act> Acts = new();

    public UnityEvent LevelChanged = new();

    [SerializeField][FormerlySerializedAs("currentLevel")] protected Level _currentLevel;

    public Act CurrentAct
    {
        get => _currentAct;
        // Fires LevelChanged only when the act really changes, whereas the CurrentLevel setter
        // fires on every assignment.
        set
        {
            if (_currentAct != value)
            {
                _currentAct = value;
                LevelChanged.Invoke();
            }
        }
    }

    public Act GetAct(int id)
    {
        return Acts.Find(x => x.ID == id);
    }

    public Chapter CurrentChapter
    {
        get
        {
            if (CurrentLevel) return CurrentLevel.Chapter;

            return null;
        }
    }

    public Level CurrentLevel
    {
        get { return _currentLevel; }
        set
        {
            _currentLevel = value;
            LevelChanged.Invoke();
        }
    }

    /// <summary>
    /// The act and chapter named by the ID must exist, because each lookup result is dereferenced
    /// without a check. Only the final level lookup may return null.
    /// </summary>
    public Level GetLevel(UniqueLevelID uid)
    {
        Chapter chapter = Acts.Find(x => x.ID == uid.actID).Chapters.Find(x => x.ID == uid.chapterID);
        return chapter.layoutController.Levels().Find(x => x.GetUniqueLevelId().Equals(uid));
    }

    public void EstablishFromDataObject(DataObject dataObject)
    {
        DataObjectWorld worldData = dataObject as DataObjectWorld;
        foreach (DataObjectAct actData in worldData.acts)
        {
            // Saved acts with no matching act in Acts are logged and skipped, and the rest still
            // load.
            var act = Acts.FirstOrDefault(x => x.ID == actData.id) ;
            if (act == null)
            {
                Debug.LogError($"[WorldManager] Act with ID {actData.id} not found");
                continue;
            }
            act.EstablishFromDataObject(actData);
        }

        CurrentAct = GetAct(worldData.currentAct);
        var currentLevelID = new UniqueLevelID(worldData.currentLevelID);
        // The level is resolved only when its act exists. Otherwise the current level becomes
        // null.
        CurrentLevel = GetAct(currentLevelID.actID) != null ? GetLevel(currentLevelID) : null;
        StartCoroutine(SceneManager.instance.RefreshScenes());
    }

    public DataObject ToDataObject(DataObject dataObject)
    {
        var realDataObject = dataObject as DataObjectWorld;

        foreach (Act act in Acts) realDataObject.acts.Add(act.ToDataObject(new DataObjectAct()) as DataObjectAct);

        // Without a current act, the data object's currentAct keeps whatever value it already had.
        if (CurrentAct) realDataObject.currentAct = CurrentAct.ID;

        if (CurrentLevel)
        {
            realDataObject.currentLevelID = CurrentLevel.GetUniqueLevelId().ToString();
        }
        else
        {
            // With no current level, the first level of the first chapter's main track in the
            // first act is saved instead, so Acts and these collections must not be empty.
            realDataObject.currentLevelID = Acts.First().Chapters.First().layoutController.mainTrack.Levels.First().GetUniqueLevelId().ToString();
        }

        return realDataObject;
    }
}
