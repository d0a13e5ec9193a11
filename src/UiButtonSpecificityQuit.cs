/*
 * Button that quits the application when clicked. In the editor, Application.Quit has no effect.
 */
using UnityEngine;

public class UiButtonSpecificityQuit : UIButtonSpecificity
{
    public override void Click()
    {
        base.Click();
        Application.Quit();
    }
}
