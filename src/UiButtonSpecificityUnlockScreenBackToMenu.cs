/*
 * Unlock screen button that is usable only while the unlock screen can be exited, and is refreshed
 * on each CanBeExitedChanged event. On click it tears down the current run and returns to the
 * title.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UiButtonSpecificityUnlockScreenBackToMenu : UIButtonSpecificity
{
	public override bool IsInteractable()
	{
		return BasicManager<ScreenManager>.instance.unlockScreen.CanBeExited;
	}

	public override void Start()
	{
		base.Start();

		BasicManager<ScreenManager>.instance.unlockScreen.CanBeExitedChanged += _uiButton.RefreshInteractivity;
	}

	public override void Click()
	{
		base.Click();
		// The coroutine runs on the ScreenManager, so it keeps going even if this button is
		// disabled or destroyed during the load.
		BasicManager<ScreenManager>.instance.StartCoroutine(ReturnToTitleScreenFromUnlockScreen());
	}
	
	private IEnumerator ReturnToTitleScreenFromUnlockScreen()
	{
		// The run is destroyed before the title landscape starts loading.
		BasicManager<RunManager>.instance.DestroyCurrentRun();
		yield return BasicManager<ScreenManager>.instance.StartCoroutine(BasicManager<ScreenManager>.instance.LoadTitleLandscape());
		// The game phase and layout change only after the title landscape has finished loading.
		BasicManager<Game>.instance.GamePhase = GamePhase.title;
		BasicManager<ScreenManager>.instance.SetToLayout(ScreenModeLeft.title, ScreenModeRight.title);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
        if (BasicManager<ScreenManager>.IsInstanceValid) BasicManager<ScreenManager>.instance.unlockScreen.CanBeExitedChanged -= _uiButton.RefreshInteractivity;
	}
}
