/*
 * Shows its text only while the screen layout's left mode is modular. OnEnable and OnDisable add
 * and remove RefreshVisibility on screenLayoutChanged when a ScreenManager instance is valid, so
 * layout changes re-evaluate visibility while the component is enabled.
 */
using UnityEngine;

public class LocalizedDisplaySpecificityScreenSelectionToggleModular : LocalizedDisplaySpecificity
{
    public override bool IsVisible() => BasicManager<ScreenManager>.instance.CurrentScreenLayout.screenModeLeft == ScreenModeLeft.modular;
    
    protected void OnEnable()
    {
        if (BasicManager<ScreenManager>.IsInstanceValid)
        {
            BasicManager<ScreenManager>.instance.screenLayoutChanged.AddListener(_localizedDisplay.RefreshVisibility);
        }
    }

    protected void OnDisable()
    {
        if (BasicManager<ScreenManager>.IsInstanceValid)
        {
            BasicManager<ScreenManager>.instance.screenLayoutChanged.RemoveListener(_localizedDisplay.RefreshVisibility);
        }
    }
}
