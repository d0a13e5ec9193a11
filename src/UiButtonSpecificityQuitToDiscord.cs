/*
 * Button that opens the invite link and then quits the application.
 */
using UnityEngine;

public class UiButtonSpecificityQuitToDiscord : UIButtonSpecificity
{
    public override void Click()
    {
        base.Click();
        Application.OpenURL("https://discord.gg/exampleinvite");
        Application.Quit();
    }
}
