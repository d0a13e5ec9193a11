/*
 * Deprecated button that opens the community invite link in the default browser when clicked.
 */
using System;
using UnityEngine;

[Obsolete("Use UIButton with SpecificityLink instead")]
public class UiButtonSpecificityDiscord : UIButtonSpecificity
{
    public override void Click()
    {
        base.Click();
        Application.OpenURL("https://discord.gg/exampleinvite");
    }
}
