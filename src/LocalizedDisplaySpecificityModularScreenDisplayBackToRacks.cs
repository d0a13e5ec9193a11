/// <summary>
/// Shows the back-to-racks text only while the modular screen is focused on a NaturalDisaster or an
/// Enemy, refreshing on each focus change and once at Start so it begins in the right state.
/// </summary>
public class LocalizedDisplaySpecificityModularScreenDisplayBackToRacks : LocalizedDisplaySpecificity
{
    public override bool IsVisible()
    {
        return ModularScreen.instance.focusConfig.Focusing is NaturalDisaster | ModularScreen.instance.focusConfig.Focusing is Enemy;
    }

    public override void Start()
    {
        base.Start();
        ModularScreen.instance.focusConfig.FocusChanged += _localizedDisplay.RefreshVisibility;
        _localizedDisplay.RefreshVisibility();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        ModularScreen.instance.focusConfig.FocusChanged -= _localizedDisplay.RefreshVisibility;
    }
}
