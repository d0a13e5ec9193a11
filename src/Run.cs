/*
 * Root of one run, holding its camp, backpack, squad, world, economy, timer, score and difficulty,
 * and saving or loading all of them through one DataObjectRun. Setting RunPhase invokes
 * RunManager's RunPhaseChanged on every assignment, even of an unchanged value.
 */
using System;
using UnityEngine;

public class Run : Basic, ISerializable
{
    public Camp camp;
    public Backpack backpack;
    public ModuleRack trashBin;
    public PlayerSquad playerSquad;
    public WorldManager worldManager;
    public EconomyManager economy;

    [SerializeField] public CharacterJackColorSettings characterJackColorSettings;
    public RunHandicap RunHandicap = new RunHandicap();
    public RunTimer timer;
    [SerializeField]
    public RunScoreData ScoreData;
    [SerializeField]
    public RunGenerationOperation generationOperation;
    public RunSequence runSequence;

    [SerializeField]
    protected RunPhase _runPhase;
    public RunPhase RunPhase
    {
        get { return _runPhase; }
        set
        {
            _runPhase = value;
            BasicManager<RunManager>.instance.RunPhaseChanged.Invoke();
        }
    }

    public DifficultyConfiguration DifficultyConfiguration;

    public bool cannotBeSaved;

    #region Serialization

    public void EstablishFromDataObject(DataObject dataObject)
    {
        var data = (DataObjectRun)dataObject;

        // Difficulty is saved as its index in DifficultyManager's list, so reordering that list
        // changes which difficulty an existing save loads.
        DifficultyConfiguration = BasicManager<DifficultyManager>.instance.DifficultyConfigurations[data.Difficulty];

        // A save without handicap data leaves RunHandicap at the values it was constructed with.
        if(data.Handicap != null)
            RunHandicap.EstablishFromDataObject(data.Handicap);

        playerSquad.EstablishFromDataObject(data.playerSquad);
        worldManager.EstablishFromDataObject(data.world);
        economy.EstablishFromDataObject(data.economy);
        backpack.EstablishFromDataObject(data.backpack);

        // Likewise, a save without score data leaves ScoreData as it is.
        if(data.RunScoreData != null)
            ScoreData.EstablishFromDataObject(data.RunScoreData);

        timer.timeInSeconds = data.timeInSeconds;
    }

    /// <summary>
    /// Builds a fresh child data object for each part and stamps the save with Game's version. The
    /// difficulty is stored through IndexOf, the reverse of the lookup done when loading.
    /// </summary>
    public DataObject ToDataObject(DataObject dataObject)
    {
        ((DataObjectRun)dataObject).Difficulty = BasicManager<DifficultyManager>.instance.DifficultyConfigurations.IndexOf(DifficultyConfiguration);
        ((DataObjectRun)dataObject).Handicap = (DataObjectRunHandicap)RunHandicap.ToDataObject(new DataObjectRunHandicap());
        ((DataObjectRun)dataObject).version = BasicManager<Game>.instance.version;
        ((DataObjectRun)dataObject).playerSquad = (DataObjectPlayerSquad)playerSquad.ToDataObject(new DataObjectPlayerSquad());
        ((DataObjectRun)dataObject).world = (DataObjectWorld)worldManager.ToDataObject(new DataObjectWorld());
        ((DataObjectRun)dataObject).economy = (DataObjectEconomy)economy.ToDataObject(new DataObjectEconomy());
        ((DataObjectRun)dataObject).backpack = (DataObjectBackpack)backpack.ToDataObject(new DataObjectBackpack());
        ((DataObjectRun)dataObject).RunScoreData = (DataObjectRunScoreData)ScoreData.ToDataObject(new DataObjectRunScoreData());
        ((DataObjectRun)dataObject).timeInSeconds = timer.timeInSeconds;
        return (DataObjectRun)dataObject;
    }

    #endregion
}
