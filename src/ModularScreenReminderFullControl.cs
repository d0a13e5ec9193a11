/*
 * Shows the full-control reminder when the "fullControlMode" preference string parses as true,
 * defaulting to "false" when unset; it rechecks only when the screen layout changes.
 */
using UnityEngine;
public class ModularScreenReminderFullControl : UIElement
{
    public override bool IsVisible()
    {
        return bool.Parse(PlayerPrefs.GetString("fullControlMode", "false"));
    }

    public override void Start()
    {
        base.Start();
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
