/*
 * Score summary of one run, saved through DataObjectRunScoreData. Difficulty is stored as an index
 * into the DifficultyManager list, and characters are stored by name and resolved through
 * PlayerCharacterSelectionManager, so both managers must exist when loading or saving. The unlock
 * counts and the advanced-cycle flag are neither written nor read by these methods.
 */
using System;

[Serializable]
public class RunScoreData : ISerializable
{
    public DifficultyConfiguration DifficultyConfiguration;
    
    public PlayerCharacterConfiguration Character1;
    public PlayerCharacterConfiguration Character2;

    public int ScorePointsFromLevels;
    public int ScorePointsFromBosses;
    
    public float PlayTimeInHours;

    public int ModuleUnlocksThisRun;
    
    public PlayerCharacterConfiguration CharacterUnlockedThisRun = null;
    
    public bool HasAdvancedCycleThisRun = false;

    /// <summary>
    /// Example: 120 points from levels plus 30 from bosses gives 150.
    /// </summary>
    public int ScorePoints
    {
        get
        {
            return ScorePointsFromLevels + ScorePointsFromBosses;
        }
    }
    
    public void EstablishFromDataObject(DataObject dataObject)
    {
        DataObjectRunScoreData runScoreData = dataObject as DataObjectRunScoreData;
        // Reordering DifficultyConfigurations changes which difficulty a saved index resolves to.
        DifficultyConfiguration = BasicManager<DifficultyManager>.instance
            .DifficultyConfigurations[runScoreData.DifficultyConfiguration];
        Character1 = BasicManager<PlayerCharacterSelectionManager>.instance
            .GetPlayerCharacter(runScoreData.Character1Code);
        Character2 = BasicManager<PlayerCharacterSelectionManager>.instance
            .GetPlayerCharacter(runScoreData.Character2Code);
        ScorePointsFromLevels = runScoreData.ScorePointsFromLevels;
        ScorePointsFromBosses = runScoreData.ScorePointsFromBosses;
        PlayTimeInHours = runScoreData.PlayTimeInHours;
    }

    public DataObject ToDataObject(DataObject dataObject)
    {
        (dataObject as DataObjectRunScoreData).DifficultyConfiguration =
            BasicManager<DifficultyManager>.instance.DifficultyConfigurations.IndexOf(
                DifficultyConfiguration);
        (dataObject as DataObjectRunScoreData).Character1Code = Character1.name;
        (dataObject as DataObjectRunScoreData).Character2Code = Character2.name;
        (dataObject as DataObjectRunScoreData).ScorePointsFromLevels = ScorePointsFromLevels;
        (dataObject as DataObjectRunScoreData).ScorePointsFromBosses = ScorePointsFromBosses;
        (dataObject as DataObjectRunScoreData).PlayTimeInHours = PlayTimeInHours;
        
        // Returns the same object it was given, after filling its fields.
        return dataObject as DataObjectRunScoreData;
    }
}
