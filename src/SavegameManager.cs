/*
 * Tracks whether a saved run exists and writes or reads it as a serialised DataObjectRun under
 * ScopeManager's persistent data path. run.sav is always written, and run.xml only when the scope
 * enables XML files; loading prefers the XML copy in that case. Start sets HasSaveGame from the
 * files present, SaveRun sets it to true and RemoveSaveGame deletes both files and sets it to
 * false. Each flag property raises its UnityEvent on every assignment, even when the value does
 * not change.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Events;

public class SavegameManager : BasicManager<SavegameManager>
{
    // EVENTS
    public UnityEvent SavingLegalityChanged = new UnityEvent();
    public UnityEvent SaveGameChanged = new UnityEvent();
    public UnityEvent loadingChanged = new UnityEvent();

    // SERIALIZED
    [SerializeField]
    protected bool _hasSaveGame;
    [SerializeField]
    private bool _isSavingTemporarilyIllegal;

    // NON-SERIALIZED
    public bool HasSaveGame
    {
        get { return _hasSaveGame; }
        set
        {
            // The event fires on every set, even when the value is unchanged.
            _hasSaveGame = value;
            SaveGameChanged.Invoke();
        }
    }

    public bool IsSavingTemporarilyIllegal
    {
        get { return _isSavingTemporarilyIllegal; }
        set
        {
            _isSavingTemporarilyIllegal = value;
            SavingLegalityChanged.Invoke();
        }
    }

    private bool _isLoading;
    /// <summary>
    /// RunManager.LoadAndStartRun sets this true for the duration of a restore and clears it
    /// afterwards.
    /// </summary>
    public bool IsLoading
    {
        get { return _isLoading; }
        set
        {
            _isLoading = value;
            loadingChanged.Invoke();
        }
    }

    protected string SaveFilePathXML
    {
        // Both paths are rebuilt on each read from the current PersistentDataPath.
        get { return Path.Combine(BasicManager<ScopeManager>.instance.PersistentDataPath, "run.xml" ); }
    }

    protected string SaveFilePathSav
    {
        get { return Path.Combine(BasicManager<ScopeManager>.instance.PersistentDataPath, "run.sav"); }
    }

    public override void Start()
    {
        // The directory must exist before any save is serialised into it; CreateDirectory does
        // nothing if it is already there.
        base.Start();

        // Make sure storage directory exists
        Directory.CreateDirectory(BasicManager<ScopeManager>.instance.PersistentDataPath);

        // Only if there is a savegame for a run, show the "continue" button.
        HasSaveGame = File.Exists(SaveFilePathXML) || File.Exists(SaveFilePathSav);
    }

    public void RemoveSaveGame()
    {
        Debug.Log("Removing Savegame");
        // Each file is checked separately, so either one alone can be removed.
        if (File.Exists(SaveFilePathXML))
        {
            File.Delete(SaveFilePathXML);
        }

        if (File.Exists(SaveFilePathSav))
        {
            File.Delete(SaveFilePathSav);
        }

        HasSaveGame = false;
    }

    public void SaveRun()
    {
        // Returns early when there is no run or the run is flagged cannotBeSaved; HasSaveGame is
        // left as it was.
        if (!BasicManager<RunManager>.instance.currentRun || BasicManager<RunManager>.instance.currentRun.cannotBeSaved) return;
        DataObjectRun save = BasicManager<RunManager>.instance.currentRun.ToDataObject(new DataObjectRun()) as DataObjectRun;

        // With XML saving off, a run.xml from an earlier save stays on disk untouched.
        if (BasicManager<ScopeManager>.instance.SaveDataAsXMLFiles)
        {
            save.SerializeToPath(SaveFilePathXML, typeof(DataObjectRun));
        }

        // .sav files have to always be written because steamcloud only uploads .sav
        save.SerializeToPath(SaveFilePathSav, typeof(DataObjectRun));

        HasSaveGame = true;
    }

    public DataObjectRun LoadRunData()
    {
        // An existing run.xml is ignored unless XML saving is enabled, so the .sav copy is then
        // read.
        if (BasicManager<ScopeManager>.instance.SaveDataAsXMLFiles && File.Exists(SaveFilePathXML))
        {
            return DataObject.DeserializeFromText(File.ReadAllText(SaveFilePathXML), typeof(DataObjectRun)) as DataObjectRun;
        }

        if (File.Exists(SaveFilePathSav))
        {
            return DataObject.DeserializeFromText(File.ReadAllText(SaveFilePathSav), typeof(DataObjectRun)) as DataObjectRun;
        }

        // Null means neither file exists; RunManager.LoadAndStartRun passes the result straight on
        // to EstablishFromDataObject.
        return null;
    }
}
