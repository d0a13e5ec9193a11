/*
 * Shows a localized header only while the module rack holds at least one module. It rechecks once
 * on enable and again on each rack composition change while enabled.
 */
using UnityEngine;

public class UnlockScreenNewlyUnlockedModulesHeader : LocalizedDisplaySpecificity
{
    [SerializeField] private ModuleRack _moduleRack;

    public override bool IsVisible()
    {
        return this._moduleRack.Modules.Count > 0;
    }

    protected void OnEnable()
    {
        this._moduleRack.moduleCompositionChanged.AddListener(this._localizedDisplay.RefreshVisibility);

        this._localizedDisplay.RefreshVisibility();
    }

    protected void OnDisable()
    {
        this._moduleRack.moduleCompositionChanged.RemoveListener(this._localizedDisplay.RefreshVisibility);
    }
}
