/*
 * Obsolete button that runs the base click handling and then opens a fixed external invite page.
 */
using UnityEngine;

[System.Obsolete("Use UIButton with SpecificityDiscordLink instead")]
public class DiscordLink : UIButton
{
    public override void Click()
    {
        base.Click();
        Application.OpenURL("https://discord.gg/exampleinvite");
    }
}
