/*
 * Drives a slider showing how much of a character's module unlocking is done, with a different
 * fill color once it is fully unlocked. The fill is the average of each module's unlock progress,
 * and AllUnlocked mode or missing module data counts as full. Start subscribes visibility, value
 * and color refreshes to progression changes, plus visibility to cycle changes, then sets value
 * and color once. OnDestroy removes all four handlers if the progression manager still exists.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class SelectionScreenSelectorUnlockBarModulesSlider : UIElement
{
    [SerializeField] [FormerlySerializedAs("slider")]
    private Slider _slider;

    [SerializeField] [FormerlySerializedAs("selector")]
    public SelectionScreenSelector _selector;

    [SerializeField] private Image _fill;
    [SerializeField] private Color _colorDefault;
    [SerializeField] private Color _colorFullyUnlocked;

    public CharacterModuleUnlockController CharacterModuleUnlockController =>
        _selector.RepresentedCharacter.ModuleUnlockController;

    /// <summary>
    /// Each module carries equal weight; with 4 modules each is worth 0.25. SliderFillValue checks
    /// for an empty list before it reads this.
    /// </summary>
    public float FillPerUnlock => 1f / CharacterModuleUnlockController.ModuleUnlockData.Count;

    public float SliderFillValue
    {
        get
        {
            // AllUnlocked mode wins first, and a missing scope manager just skips this check.
            if (BasicManager<ScopeManager>.IsInstanceValid &&
                BasicManager<ScopeManager>.instance.UnlockMode == UnlockMode.AllUnlocked) return 1;
            // A character with no module data reads as full, not empty.
            if (CharacterModuleUnlockController.ModuleUnlockData.Count == 0) return 1;
            var sliderFillValue = 0f;
            // Example: three modules with progress 1, 0.5 and 0 sum to 1/3 + 1/6 + 0 = 0.5.
            foreach (var moduleUnlock in CharacterModuleUnlockController.ModuleUnlockData)
                sliderFillValue += FillPerUnlock * CharacterModuleUnlockController.UnlockProgress(moduleUnlock);
            return sliderFillValue;
        }
    }

    /// <summary>
    /// Same grouping as elsewhere: AllUnlocked mode with a live scope manager, or else the
    /// controller reporting a full unlock.
    /// </summary>
    public bool IsFullyUnlocked()
    {
        return BasicManager<ScopeManager>.IsInstanceValid &&
               BasicManager<ScopeManager>.instance.UnlockMode == UnlockMode.AllUnlocked ||
               CharacterModuleUnlockController.IsFullyUnlocked();
    }

    /// <summary>
    /// Hidden for locked characters and for characters with no unlock points.
    /// </summary>
    public override bool IsVisible()
    {
        return !_selector.RepresentedCharacter.IsLocked() &&
               CharacterModuleUnlockController.TotalUnlockPoints > 0;
    }

    public override void Start()
    {
        base.Start();
        BasicManager<ProgressionManager>.instance.CycleChanged += RefreshVisibility;
        BasicManager<ProgressionManager>.instance.progressionChanged.AddListener(RefreshVisibility);
        // Value and color listen to progression changes only, not to cycle changes.
        BasicManager<ProgressionManager>.instance.progressionChanged.AddListener(RefreshSliderValue);
        BasicManager<ProgressionManager>.instance.progressionChanged.AddListener(RefreshSliderColor);
        RefreshSliderValue();
        RefreshSliderColor();
    }

    protected void RefreshSliderValue()
    {
        _slider.value = SliderFillValue;
    }

    protected void RefreshSliderColor()
    {
        if (IsFullyUnlocked())
            _fill.color = _colorFullyUnlocked;
        else
            _fill.color = _colorDefault;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        if (BasicManager<ProgressionManager>.IsInstanceValid)
        {
            BasicManager<ProgressionManager>.instance.CycleChanged -= RefreshVisibility;
            BasicManager<ProgressionManager>.instance.progressionChanged.RemoveListener(RefreshVisibility);
            BasicManager<ProgressionManager>.instance.progressionChanged.RemoveListener(RefreshSliderValue);
            BasicManager<ProgressionManager>.instance.progressionChanged.RemoveListener(RefreshSliderColor);
        }
    }
}
