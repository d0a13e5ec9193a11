/*
 * Used to show certain strings to debug (cheat mode) users, only.
*/
public class LocalizedDisplaySpecificityCheatMode : LocalizedDisplaySpecificity
{
    /// <summary>
    /// Hooks the display's RefreshVisibility to ToggledCheatMode so toggling cheat mode shows or
    /// hides the text at once; OnDestroy unhooks it only while the CheatManager still exists.
    /// </summary>
    public override void Start()
    {
        base.Start();
        BasicManager<CheatManager>.instance.ToggledCheatMode += _localizedDisplay.RefreshVisibility;
    }

    /// <summary>
    /// Visible only while cheat mode is on.
    /// </summary>
    public override bool IsVisible()
    {
        return BasicManager<CheatManager>.instance.CheatMode;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (BasicManager<CheatManager>.IsInstanceValid)
        {
            BasicManager<CheatManager>.instance.ToggledCheatMode -= _localizedDisplay.RefreshVisibility;
        }
    }
}
