using UnityEngine;

/*
 * Uses the current cycle index to create a specific localised string
 * Assumes a format of 'cycle<ID>-description'
 */
public class LocalizedDisplaySpecificityCurrentCycle : LocalizedDisplaySpecificity
{
    /// <summary>
    /// Builds the ID from the cycle ID, e.g. ID 3 gives "cycle3-description".
    /// </summary>
    public override string GrabLocalizedString()
    {
        return ("cycle" + BasicManager<ProgressionManager>.instance.CurrentCycle.CycleData.ID.ToString() + "-description").Localize();
    }


    /// <summary>
    /// Subscribed in Awake, so the progression manager must exist before this object.
    /// </summary>
    public void Awake()
    {
        BasicManager<ProgressionManager>.instance.progressionChanged.AddListener(_localizedDisplay.RefreshDisplayText);

    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (BasicManager<ProgressionManager>.IsInstanceValid)
        {
            BasicManager<ProgressionManager>.instance.progressionChanged.RemoveListener(_localizedDisplay.RefreshDisplayText);
        }
    }
}
