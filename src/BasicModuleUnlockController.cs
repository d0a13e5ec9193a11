/*
 * Tracks unlock points per module for a set of requirements that subclasses supply through the
 * virtual ModuleUnlockRequirements property. Awake builds one zero-point record per requirement,
 * keyed by the requirement module's asset name, and the status queries match records back to
 * requirements by that name. TryAdvanceModuleUnlockProgressionByOne adds one point to the first
 * record still locked, so modules unlock in list order. When a module reaches its threshold, the
 * method counts the unlock on the run score and, if the right screen is in unlock mode, asks the
 * unlock screen to spawn it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The unlock controller keeps track of player characters unlocked modules.
/// </summary>
public abstract class BasicModuleUnlockController : MonoBehaviour 
{
    /// <summary>
    /// Data is serialized.
    /// </summary>
    public List<DataObjectModuleUnlock> ModuleUnlockData { get => _moduleUnlockData; }
    
    [SerializeField]
    private List<DataObjectModuleUnlock> _moduleUnlockData = new List<DataObjectModuleUnlock>();

    /// <summary>
    /// Without an override this getter-only auto-property stays null, and Awake, the totals and the
    /// lookups all enumerate it.
    /// </summary>
    public virtual List<ModuleUnlockRequirement> ModuleUnlockRequirements { get; }

    public int TotalUnlockPoints { get => ModuleUnlockData.Sum(x => x.CurrentUnlockPoints ); }

    public int TotalRequiredUnlockPoints { get => ModuleUnlockRequirements.Sum(x => x.PointsToUnlock); }

    /// <summary>
    /// Earned points over required points across all modules; for example, 3 of 12 points gives
    /// 0.25. A required total of 0 with 0 earned gives NaN, which IsFullyUnlocked does not count as
    /// complete.
    /// </summary>
    public float CompletionProgress { get => (float) TotalUnlockPoints / TotalRequiredUnlockPoints; }

    /// <summary>
    /// Returns the first module not yet unlocked.
    /// </summary>
    public DataObjectModuleUnlock CurrentModuleUnlock { get => ModuleUnlockData.FirstOrDefault(x => ! IsUnlocked(x)); }

    /// <summary>
    /// Matches by the module asset's name, which is what the unlock records store in ModuleConfig;
    /// List.Find returns null when no requirement has that name.
    /// </summary>
    protected ModuleUnlockRequirement GetUnlockRequirements(string fileName)
    {
        return ModuleUnlockRequirements.Find(x => x.Module.name == fileName);
    }

    protected ModuleUnlockRequirement GetUnlockRequirements(ModuleConfiguration moduleConfig)
    {
        return ModuleUnlockRequirements.Find(x => x.Module == moduleConfig);
    }
    
    #region MonoBehaviour

    public void Awake()
    {
        InitializeModuleUnlockData();
    }

    #endregion MonoBehaviour

    protected void InitializeModuleUnlockData()
    {
        // Clearing first means a second call, as from Reset, rebuilds the records rather than
        // appending duplicates.
        _moduleUnlockData.Clear();

        foreach(ModuleUnlockRequirement unlock in ModuleUnlockRequirements)
        {
            DataObjectModuleUnlock moduleUnlockData = new DataObjectModuleUnlock() 
            {
                ModuleConfig = unlock.Module.name, 
                CurrentUnlockPoints = 0 
            };

            _moduleUnlockData.Add(moduleUnlockData);
        }
    }
    
    /// <summary>
    /// Returns the unlock progress of <paramref name="moduleUnlockData"/>.
    /// </summary>
    public float UnlockProgress(DataObjectModuleUnlock moduleUnlockData)
    {
        // A null record, or a name that matches no requirement, reports 0 progress. For example, 2
        // points toward a 5-point requirement gives 0.4.
        if(moduleUnlockData != null && GetUnlockRequirements(moduleUnlockData.ModuleConfig) != null)
        {
            return ((float) moduleUnlockData.CurrentUnlockPoints / GetUnlockRequirements(moduleUnlockData.ModuleConfig).PointsToUnlock);
        }
        else
        {
            return 0;
        }
    }

    public bool IsUnlocked(DataObjectModuleUnlock unlockData)
    {
        // A module counts as unlocked once its points reach the threshold, so a requirement of 0
        // points is unlocked from the start.
        return unlockData.CurrentUnlockPoints >= GetUnlockRequirements(unlockData.ModuleConfig).PointsToUnlock;
    }

    public bool IsUnlocked(ModuleConfiguration moduleConfig)
    {
        return IsUnlocked(moduleConfig.name);
    }

    public bool IsUnlocked(string moduleConfigName)
    {
        // A name with no record is reported as locked.
        if(ModuleUnlockData.Any(x => x.ModuleConfig == moduleConfigName))
        {
            DataObjectModuleUnlock moduleData = ModuleUnlockData.FirstOrDefault(x => x.ModuleConfig == moduleConfigName);

            return IsUnlocked(moduleData);
        }

        return false;
    }

    public bool IsFullyUnlocked()
    {
        return CompletionProgress >= 1.0f;
    }

    /// <summary>
    /// Gives the first module that is not unlocked an unlock point.
    /// </summary>
    /// <param name="runScore">The current run.</param>
    /// <returns>Returns true if a module was unlocked and spawned on the unlock screen.</returns>
    public bool TryAdvanceModuleUnlockProgressionByOne(RunScoreData runScore)
    {
        // Once every point is earned, nothing changes and false is returned.
        if(! IsFullyUnlocked())
        {
            // Picks the first locked record in list order, so points fill one module at a time in
            // the order of ModuleUnlockRequirements.
            DataObjectModuleUnlock moduleUnlockData = ModuleUnlockData.FirstOrDefault(x => ! IsUnlocked(x));

            if(moduleUnlockData != null)
            {
                moduleUnlockData.CurrentUnlockPoints++;

                if(IsUnlocked(moduleUnlockData))
                {
                    // The unlock is counted for the run even when the right screen is not in
                    // unlock mode; in that case the method still returns false.
                    runScore.ModuleUnlocksThisRun++;

                    if(BasicManager<ScreenManager>.instance.CurrentScreenLayout.screenModeRight == ScreenModeRight.unlock)
                    {
                        ModuleUnlockRequirement moduleUnlock = ModuleUnlockRequirements.Find(x => x.Module.name == moduleUnlockData.ModuleConfig);
                        
                        BasicManager<ScreenManager>.instance.unlockScreen.SpawnUnlockedModule(moduleUnlock);

                        return true;
                    }
                }
            }
        }

        return false;
    }

    public void Reset()
    {
        ModuleUnlockData.Clear();

        InitializeModuleUnlockData();
    }

}
