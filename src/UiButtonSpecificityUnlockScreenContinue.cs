/*
 * Unlock screen button that is usable only while the unlock screen can be exited, is refreshed on
 * each CanBeExitedChanged event, and on click exits the unlock screen after the button's own click
 * handling.
 */
using UnityEngine;

public class UiButtonSpecificityUnlockScreenContinue : UIButtonSpecificity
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
		
		BasicManager<ScreenManager>.instance.unlockScreen.ExitUnlockScreen();
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		if(BasicManager<ScreenManager>.IsInstanceValid) BasicManager<ScreenManager>.instance.unlockScreen.CanBeExitedChanged -= _uiButton.RefreshInteractivity;
	}
}
