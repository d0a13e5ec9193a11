/// <summary>
/// Shows the gamepad controls explanation only while the input manager reports navigation mode.
/// Subscribing in OnEnable and unsubscribing in OnDisable ties the listener to the object's active
/// state, and each enable refreshes at once.
/// </summary>
public class ModularScreenGamepadControlsExplanation : UIElement
{
    public override bool IsVisible()
    {
        return BasicManager<InputManager>.instance.IsUsingNavigation;
    }

    protected override void OnEnable()
    {
        if (BasicManager<InputManager>.IsInstanceValid)
        {
            RefreshVisibility();
        }
        if (BasicManager<InputManager>.IsInstanceValid)
        {
            BasicManager<InputManager>.instance.NavigationModeChanged += RefreshVisibility;
        }
    }

    protected override void OnDisable()
    {
        if (BasicManager<InputManager>.IsInstanceValid)
        {
            BasicManager<InputManager>.instance.NavigationModeChanged -= RefreshVisibility;
        }
    }
}
