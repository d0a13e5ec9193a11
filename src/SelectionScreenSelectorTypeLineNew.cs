/*
 * Shows a localized line for a selector in Unlocks mode when its character is unlocked but has
 * earned no module unlock points. The handlers it registers belong to the _localizedDisplay
 * component, not to this class. OnDestroy passes those same member references so the handlers are
 * actually removed.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class SelectionScreenSelectorTypeLineNew : LocalizedDisplaySpecificity
{
    [SerializeField] [FormerlySerializedAs("selectorPlayerCharacter")]
    private SelectionScreenSelector _selector;

    public GameCycle ConnectedGameCycle => _selector.ConnectedGameCycle;

    /// <summary>
    /// Example: an unlocked character with 0 points shows the line. Once it earns 1 point, or in
    /// AllUnlocked mode, the line hides.
    /// </summary>
    public override bool IsVisible()
    {
        return BasicManager<ScopeManager>.instance.UnlockMode == UnlockMode.Unlocks &&
               !_selector.RepresentedCharacter.IsLocked() &&
               _selector.RepresentedCharacter.ModuleUnlockController.TotalUnlockPoints == 0;
    }

    public override void Start()
    {
        base.Start();

        BasicManager<ProgressionManager>.instance.progressionChanged.AddListener(_localizedDisplay.RefreshVisibility);
        BasicManager<ProgressionManager>.instance.CycleChanged += _localizedDisplay.RefreshVisibility;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        if (BasicManager<ProgressionManager>.IsInstanceValid)
        {
            BasicManager<ProgressionManager>.instance.progressionChanged.RemoveListener(_localizedDisplay
                .RefreshVisibility);
            BasicManager<ProgressionManager>.instance.CycleChanged -= _localizedDisplay.RefreshVisibility;
        }
    }
}
