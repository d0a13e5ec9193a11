using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

/// <summary>
/// The quit button only asks for confirmation during a three-chapter run; in any other run scope it
/// quits immediately.
/// </summary>
public class UiButtonSpecificityTitleScreenQuit : UIButtonSpecificity
{
    [SerializeField] List<GameObject> _mainMenuGameObjects = new List<GameObject>();
    [SerializeField] QuitScreen _quitScreen;

    public override void Click()
    {
        base.Click();

        if (BasicManager<ScopeManager>.instance.RunScope == RunScope.ThreeChapters)
        {
            _uiButton.SoundConfig.Play("enter");
            // Main menu objects are hidden so the quit screen is shown on its own.
            foreach (GameObject gameObject in _mainMenuGameObjects)
            {
                gameObject.SetActive(false);
            }

            _quitScreen.Show();
        }
        else
        {
            Application.Quit();
        }
    }
}
