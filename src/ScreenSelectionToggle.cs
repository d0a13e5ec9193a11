/*
 * A button that switches the left screen half between story and modular modes while keeping the
 * right mode. Visibility is rechecked on run phase changes, run start, run end and level sequence
 * changes. The LEDs are updated on each screen layout change. OnDestroy removes each of these
 * listeners for every manager that is still valid.
 */
using UnityEngine;

public class ScreenSelectionToggle : UIButton
{
	public Animator ledTop;

	public Animator ledMid;

	public Animator ledBot;

	/// <summary>
	/// Shown only while a run exists, its phase is levelSelection, and no tutorial manager instance is valid.
	/// </summary>
	public override bool IsVisible()
	{
		if ((bool)BasicManager<RunManager>.instance.currentRun)
		{
			return BasicManager<RunManager>.instance.currentRun.RunPhase == RunPhase.levelSelection && !BasicManager<TutorialManager>.IsInstanceValid;
		}
		return false;
	}

	public override void Start()
	{
		base.Start();
		BasicManager<RunManager>.instance.RunPhaseChanged.AddListener(RefreshVisibility);
		BasicManager<RunManager>.instance.runStarted.AddListener(RefreshVisibility);
		BasicManager<RunManager>.instance.runEnded.AddListener(RefreshVisibility);
		BasicManager<SequenceQueue>.instance.LevelSequenceChanged.AddListener(OnLevelSequenceChanged);
		BasicManager<ScreenManager>.instance.screenLayoutChanged.AddListener(ExchangeValuesWithAnimator);
		// Sets the LEDs once at start, before any layout change event arrives.
		ExchangeValuesWithAnimator();
	}

	/// <summary>
	/// Both sequence arguments are ignored; any change only triggers a visibility recheck.
	/// </summary>
	private void OnLevelSequenceChanged(LevelSequence oldSequence, LevelSequence newSequence)
	{
		RefreshVisibility();
	}

	public override void Click()
	{
		base.Click();
		// Left modes other than story and modular leave the layout as it is.
		if (BasicManager<ScreenManager>.instance.CurrentScreenLayout.screenModeLeft == ScreenModeLeft.story)
		{
			// For example, story on the left with difficulty selection on the right becomes
			// modular with difficulty selection.
			BasicManager<ScreenManager>.instance.SetToLayout(ScreenModeLeft.modular, BasicManager<ScreenManager>.instance.CurrentScreenLayout.screenModeRight);
		}
		else if (BasicManager<ScreenManager>.instance.CurrentScreenLayout.screenModeLeft == ScreenModeLeft.modular)
		{
			BasicManager<ScreenManager>.instance.SetToLayout(ScreenModeLeft.story, BasicManager<ScreenManager>.instance.CurrentScreenLayout.screenModeRight);
		}
	}

	/// <summary>
	/// The top LED is on for story and the middle LED for modular. With no current layout both are
	/// off, and the bottom LED is not set here.
	/// </summary>
	public void ExchangeValuesWithAnimator()
	{
		this.ledTop.SetBool("isOn", BasicManager<ScreenManager>.instance.CurrentScreenLayout != null && BasicManager<ScreenManager>.instance.CurrentScreenLayout.screenModeLeft == ScreenModeLeft.story);
		this.ledMid.SetBool("isOn", BasicManager<ScreenManager>.instance.CurrentScreenLayout != null && BasicManager<ScreenManager>.instance.CurrentScreenLayout.screenModeLeft == ScreenModeLeft.modular);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		if (BasicManager<RunManager>.IsInstanceValid)
		{
			BasicManager<RunManager>.instance.RunPhaseChanged.RemoveListener(RefreshVisibility);
			BasicManager<RunManager>.instance.runStarted.RemoveListener(RefreshVisibility);
			BasicManager<RunManager>.instance.runEnded.RemoveListener(RefreshVisibility);
		}
		if (BasicManager<SequenceQueue>.IsInstanceValid)
		{
			BasicManager<SequenceQueue>.instance.LevelSequenceChanged.RemoveListener(OnLevelSequenceChanged);
		}
		if (BasicManager<ScreenManager>.IsInstanceValid)
		{
			BasicManager<ScreenManager>.instance.screenLayoutChanged.RemoveListener(ExchangeValuesWithAnimator);
		}
	}
}
