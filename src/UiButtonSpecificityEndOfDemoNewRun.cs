/*
 * Starts a new run from the end-of-demo screen. The current run is destroyed and the title
 * landscape is loaded and awaited; then character selection starts and the title's closing
 * animation runs.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UiButtonSpecificityEndOfDemoNewRun : UIButtonSpecificity
{
    public override void Click()
    {
        base.Click();

        // The coroutine runs on the ScreenManager, so it is tied to that object's lifetime rather
        // than this button's.
        BasicManager<ScreenManager>.instance.StartCoroutine(ReturnToCharacterSelectionFromEndOfDemo());

    }

    private IEnumerator ReturnToCharacterSelectionFromEndOfDemo()
    {
        //Destroy any Run remaining
        BasicManager<RunManager>.instance.DestroyCurrentRun();

        //Return to the character selection screen
        yield return BasicManager<ScreenManager>.instance.StartCoroutine(BasicManager<ScreenManager>.instance.LoadTitleLandscape());

        BasicManager<PlayerCharacterSelectionManager>.instance.StartSelection();
     
        BasicManager<ScreenManager>.instance.StartCoroutine(TitleLandscape.instance.StrikeClose());

    }
}
