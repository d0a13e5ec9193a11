/*
 * Button that opens the configured link and then quits the application.
 */
using UnityEngine;

public class UiButtonSpecificityQuitToWishlist : UIButtonSpecificity
{
    public string link;

    public override void Click()
    {
        base.Click();
        Application.OpenURL(link);
        Application.Quit();
    }
}
