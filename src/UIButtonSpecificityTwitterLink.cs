/*
 * Obsolete button specificity that opens _link on click, after the button's own click handling.
 */
using UnityEngine;
using System;

[Obsolete("This class is deprecated, use UIButtonSpecificityLink instead.")]
public class UIButtonSpecificityTwitterLink : UIButtonSpecificity
{
    /// <summary>
    /// The initializer is only a default; a value saved in the inspector replaces it.
    /// </summary>
    [SerializeField] private string _link = "https://twitter.com/ExampleStudio";

    public override void Click()
    {
        base.Click();
        Application.OpenURL(_link);
    }
}
