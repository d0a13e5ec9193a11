/*
 * Fills a slider with overall module unlock progress and changes its fill colour once everything
 * is unlocked. A subclass chooses the unlock controller. The fill is the controller's per-module
 * progress averaged over its entries, or full in all-unlocked mode. Start subscribes both
 * refreshes to progression and character selection changes and runs them once; OnDestroy removes
 * them.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class UnlockSliderModulesAbstract : UIElement
{

    #region Properties

    /// <summary>
    /// No value is set here; subclasses override it to pick the controller. While it is null, the
    /// fill is 0 unless all-unlocked mode applies.
    /// </summary>
    public virtual BasicModuleUnlockController ModuleUnlockController { get; }
    public float FillPerUnlock
    {
        get
        {
            if (!ModuleUnlockController)
            {
                return 1f;
            }
            // The share of the bar each module entry is worth, e.g. 0.25 with four entries; 1 when
            // there is no controller.
            return 1f / ModuleUnlockController.ModuleUnlockData.Count;
        }
    }
    
    public bool IsFullyUnlocked()
    {
        return (BasicManager<ScopeManager>.IsInstanceValid && BasicManager<ScopeManager>.instance.UnlockMode == UnlockMode.AllUnlocked) 
               || (ModuleUnlockController && ModuleUnlockController.IsFullyUnlocked());
    }

    public virtual float SliderFillValue
    {
        get
        {
            if (BasicManager<ScopeManager>.IsInstanceValid && BasicManager<ScopeManager>.instance.UnlockMode == UnlockMode.AllUnlocked)
            {
                return 1f;
            }

            // basecase: uninitialized
            if (!ModuleUnlockController || ModuleUnlockController.ModuleUnlockData.Count == 0)
            {
                return 0f;
            }
            
            float sliderFillValue = 0f;
            // Each entry adds its share times its progress: with four entries at progress 1, 1,
            // 0.5 and 0, the fill is 0.25 × 2.5 = 0.625.
            foreach (DataObjectModuleUnlock moduleUnlockData in ModuleUnlockController.ModuleUnlockData)
            {
                sliderFillValue += FillPerUnlock * ModuleUnlockController.UnlockProgress(moduleUnlockData);
            }
            return sliderFillValue;
        }
    }

    #endregion

    #region Fields

    [SerializeField]
    [FormerlySerializedAs("slider")]
    private Slider _slider;
    [SerializeField]
    private Image _fill;
    [SerializeField]
    private Color _colorDefault;
    [SerializeField]
    private Color _colorFullyUnlocked;

    #endregion

    #region Lifecycle 

    public override void Start()
    {
        base.Start();
        // Both the value and the colour listen to each event, so adding a new trigger means
        // subscribing both here and removing both in OnDestroy.
        BasicManager<ProgressionManager>.instance.progressionChanged.AddListener(RefreshSliderValue);
        BasicManager<ProgressionManager>.instance.progressionChanged.AddListener(RefreshSliderColor);
        BasicManager<PlayerCharacterSelectionManager>.instance.SelectionChanged += RefreshSliderValue;
        BasicManager<PlayerCharacterSelectionManager>.instance.SelectionChanged += RefreshSliderColor;
        RefreshSliderValue();
        RefreshSliderColor();
    }

    #endregion

    #region

    public void RefreshSliderValue()
    {
        _slider.value = SliderFillValue;
    }

    protected void RefreshSliderColor()
    {
        if (IsFullyUnlocked())
        {
            _fill.color = _colorFullyUnlocked;
        }
        else
        {
            _fill.color = _colorDefault;
        }
    }
    #endregion
    #region Tear down

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (BasicManager<ProgressionManager>.IsInstanceValid)
        {
            BasicManager<ProgressionManager>.instance.progressionChanged.RemoveListener(RefreshSliderValue);
            BasicManager<ProgressionManager>.instance.progressionChanged.RemoveListener(RefreshSliderColor);
        }
        if (BasicManager<PlayerCharacterSelectionManager>.IsInstanceValid)
        {
            BasicManager<PlayerCharacterSelectionManager>.instance.SelectionChanged -= RefreshSliderValue;
            BasicManager<PlayerCharacterSelectionManager>.instance.SelectionChanged -= RefreshSliderColor;
        }
    }

    #endregion
}
