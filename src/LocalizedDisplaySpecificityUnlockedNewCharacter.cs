/*
 * Shows its text only while the current progression cycle's score is zero, and rechecks visibility
 * whenever progression or the cycle changes.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class LocalizedDisplaySpecificityUnlockedNewCharacter : LocalizedDisplaySpecificity
{
    public override bool IsVisible()
    {
        // Any score other than zero, positive or negative, hides it.
        return BasicManager<ProgressionManager>.instance.CurrentCycle.CurrentScore == 0;
    }

    public override void Start()
    {
        base.Start();

        // Visibility rather than text is refreshed, because only IsVisible depends on progression
        // here.
        BasicManager<ProgressionManager>.instance.progressionChanged.AddListener(_localizedDisplay.RefreshVisibility);
        BasicManager<ProgressionManager>.instance.CycleChanged += _localizedDisplay.RefreshVisibility;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        BasicManager<ProgressionManager>.instance?.progressionChanged.RemoveListener(_localizedDisplay.RefreshVisibility);
        BasicManager<ProgressionManager>.instance.CycleChanged -= _localizedDisplay.RefreshVisibility;

    }
}
