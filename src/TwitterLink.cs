/*
 * Obsolete button that opens a fixed external link after the base click handling.
 */
using System;
using UnityEngine;

[Obsolete("Use UIButton with SpecificityLink instead")]
public class TwitterLink : UIButton
{
    public override void Click()
    {
        base.Click();
        Application.OpenURL("https://twitter.com/ExampleStudio");
    }
}
