/// <summary>
/// Shows the colour-blind reminder only while colour-blind mode is enabled, refreshing on each mode
/// change; the listener is removed on destroy if the accessibility manager still exists.
/// </summary>
public class ModularScreenReminderColorBlindMode : UIElement
{
    public override bool IsVisible()
    {
        return BasicManager<AccessibilityManager>.instance.IsColorBlindModeEnabled;
    }

    public override void Start()
    {
        base.Start();
        BasicManager<AccessibilityManager>.instance.ColorBlindModeChanged += RefreshVisibility;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (BasicManager<AccessibilityManager>.IsInstanceValid)
        {
            BasicManager<AccessibilityManager>.instance.ColorBlindModeChanged -= RefreshVisibility;
        }
    }
}
