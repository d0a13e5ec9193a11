/*
 * Shows a progress bar toward unlocking a locked character, in Unlocks mode only. The bar's value
 * comes from the progression cycle whose data names this character as its unlock target.
 * Visibility refreshes on cycle and selection changes. The value refreshes on progression changes
 * and once at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectionScreenSelectorUnlockBarCharacter : UIElement
{
    [SerializeField] private SelectionScreenSelector _selector;
    [SerializeField] private Slider _slider;
    public PlayerCharacterConfiguration Character => _selector.RepresentedCharacter;

    /// <summary>
    /// Find searches the list again on every read and returns the first matching cycle, or null
    /// when no cycle unlocks this character.
    /// </summary>
    private GameCycle CycleForUnlock =>
        BasicManager<ProgressionManager>.instance.Cycles.Find(x => x.CycleData.characterToUnlock == Character);

    public override bool IsVisible()
    {
        return BasicManager<ScopeManager>.instance.UnlockMode == UnlockMode.Unlocks && Character.IsLocked();
    }

    public override void Start()
    {
        base.Start();
        BasicManager<ProgressionManager>.instance.CycleChanged += RefreshVisibility;
        BasicManager<PlayerCharacterSelectionManager>.instance.SelectionChanged += RefreshVisibility;
        BasicManager<ProgressionManager>.instance.progressionChanged.AddListener(RefreshSliderValue);
        RefreshSliderValue();
    }

    protected float SliderValue()
    {
        // The cast forces float division, so a score of 3 out of 12 gives 0.25 rather than integer
        // 0. A cycle must exist before this runs, which RefreshSliderValue checks.
        return (float)CycleForUnlock.CurrentScore / CycleForUnlock.ScoreToComplete;
    }

    protected void RefreshSliderValue()
    {
        // A character with no unlocking cycle leaves the slider at whatever value it already had.
        if (CycleForUnlock != null) _slider.value = SliderValue();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (BasicManager<PlayerCharacterSelectionManager>.IsInstanceValid)
            BasicManager<PlayerCharacterSelectionManager>.instance.SelectionChanged -= RefreshVisibility;
        if (BasicManager<ProgressionManager>.IsInstanceValid)
        {
            BasicManager<ProgressionManager>.instance.CycleChanged -= RefreshVisibility;
            BasicManager<ProgressionManager>.instance.progressionChanged.RemoveListener(RefreshSliderValue);
        }
    }
}
