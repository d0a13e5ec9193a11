/*
 * Builds one pip per global module unlock requirement each time it is enabled. It keeps its
 * visibility and description colour in step with screen layout, cycle, progression and character
 * selection events. OnEnable subscribes, rebuilds the pips, then refreshes; OnDisable removes the
 * same handlers. The pips update their own animator state on progression changes, so this bar
 * redraws them only on enable.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Bar with one pip per global module unlock requirement, hidden under the Demo module
/// scope.
/// </summary>
public class UnlockBarModulesGlobal : UnlockBarModulesAbstract
{
    #region Behaviours

    public override bool IsVisible()
    {
        return BasicManager<ScopeManager>.IsInstanceValid && BasicManager<ScopeManager>.instance.ModuleScope != GameScope.Demo;
    }
    
    /// <summary>
    /// True in all-unlocked mode or when the global controller reports full unlock; false when
    /// neither manager is valid.
    /// </summary>
    protected bool IsFullyUnlocked()
    {
        return (BasicManager<ScopeManager>.IsInstanceValid && BasicManager<ScopeManager>.instance.UnlockMode == UnlockMode.AllUnlocked) 
               || (BasicManager<ProgressionManager>.IsInstanceValid && BasicManager<ProgressionManager>.instance.GlobalModuleUnlockController.IsFullyUnlocked());
    }
    
    #endregion
        
    #region Lifecycle

    protected override void OnEnable()
    {
        base.OnEnable();
        // The screen manager is required here; the progression and selection managers are optional
        // and are skipped when invalid.
        BasicManager<ScreenManager>.instance.screenLayoutChanged.AddListener(this.RefreshDisplay);

        if (BasicManager<ProgressionManager>.IsInstanceValid)
        {
            BasicManager<ProgressionManager>.instance.CycleChanged += this.RefreshDisplay;
            BasicManager<ProgressionManager>.instance.progressionChanged.AddListener(this.RefreshDisplay);
        }

        if (BasicManager<PlayerCharacterSelectionManager>.IsInstanceValid)
        {
            BasicManager<PlayerCharacterSelectionManager>.instance.SelectionChanged += this.RefreshDisplay;
        }
        
        RedrawBits();
        RefreshDisplay();
    }
    
    #endregion

    #region Bits

    /// <summary>
    /// DestroyBits runs first so that enabling twice does not stack pips. The count comes from
    /// ModuleUnlockRequirements, e.g. four requirements give four pips, and it stays fixed until
    /// the next enable.
    /// </summary>
    public void RedrawBits()
    {
        DestroyBits();
        if (!BasicManager<ProgressionManager>.IsInstanceValid)
        {
            return;
        }
        for(int i = 0; i < BasicManager<ProgressionManager>.instance.GlobalModuleUnlockController.ModuleUnlockRequirements.Count; i++)
        {
            CreateBit();
        }
    }

    #endregion

    #region Callbacks
    
    private void RefreshDisplay()
    {
        RefreshVisibility();
        RefreshTextColor();
    }

    /// <summary>
    /// Runs on every refresh, so the colour follows progression without rebuilding the pips.
    /// </summary>
    private void RefreshTextColor()
    {
        if (IsFullyUnlocked())
        {
            _description.color = _colorFullyUnlocked;
        }
        else
        {
            _description.color = _colorDefault;
        }
    }
    
    #endregion
    
    #region Unlock Bar Indicators (Pills)

    protected void CreateBit()
    {
        GameObject bitObject = Instantiate(bitPrefab, layoutGroup);
        bitObject.transform.localPosition = Vector3.zero;
        bitObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
        bitObject.transform.localScale = Vector3.one;
        // Added to Bits before UnlockBar is set, so creation order fixes each pip's index. Prefabs
        // without the global pip component still take a slot.
        this.Bits.Add(bitObject.GetComponent<UIElement>());
        if (bitObject.GetComponent<ProgressBarBitUnlockModuleGlobal>() != null)
        {
            bitObject.GetComponent<ProgressBarBitUnlockModuleGlobal>().UnlockBar = this;
        }
    }

    #endregion

    #region Tear down

    protected override void OnDisable()
    {
        base.OnDisable();
        if (BasicManager<ScreenManager>.IsInstanceValid)
        {
            BasicManager<ScreenManager>.instance.screenLayoutChanged.RemoveListener(this.RefreshDisplay);
        }
        if (BasicManager<ProgressionManager>.IsInstanceValid)
        {
            BasicManager<ProgressionManager>.instance.CycleChanged -= this.RefreshDisplay;
            BasicManager<ProgressionManager>.instance.progressionChanged.RemoveListener(this.RefreshDisplay);
        }

        if (BasicManager<PlayerCharacterSelectionManager>.IsInstanceValid)
        {
            BasicManager<PlayerCharacterSelectionManager>.instance.SelectionChanged -= this.RefreshDisplay;
        }
    }
    #endregion
}
