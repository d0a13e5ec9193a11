/*
 * Shows a rack view only while the current screen layout's right-hand mode is unlock. It is
 * re-evaluated at Start and on every layout change, and OnDestroy unsubscribes while the screen
 * manager is still valid.
 */
using UnityEngine;

public class ModuleRackPhysicalRepresentationUnlockScreen : ModuleRackPhysicalRepresentation, IRepresentation
{
    public override bool IsVisible()
    {
        return BasicManager<ScreenManager>.instance.CurrentScreenLayout.screenModeRight == ScreenModeRight.unlock;
    }

    public override void Start()
    {
        base.Start();
        RefreshVisibility();
        BasicManager<ScreenManager>.instance.screenLayoutChanged.AddListener(RefreshVisibility);
    }
    
    public override void OnDestroy()
    {
        base.OnDestroy();
        
        if (BasicManager<ScreenManager>.IsInstanceValid)
        {
            BasicManager<ScreenManager>.instance.screenLayoutChanged.RemoveListener(RefreshVisibility);
        }
    }
}
