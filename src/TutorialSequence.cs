/*
 * Represents a tutorial step run as a sequence. On Start it plays an open sound unless that is
 * suppressed, notifies sequence and tutorial listeners, lets its optional specificity set up, and
 * then computes its fulfilment. Close plays a sound, asks the tutorial manager to quit it, and
 * then runs the specificity's close hook.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class TutorialSequence : BasicSequence, IHasFMODSound
{
	[SerializeField]
	private FMODSoundConfig sound;

	[SerializeField]
	protected bool isConditionFulfilled = true;

	public List<UIWindow> uIWindows;

	public TutorialSequenceSpecificity specificity;

	public bool dontPlaySoundOnOpen;

	public UnityEvent fulfilmentStatusChanged = new UnityEvent();

	public FMODSoundConfig SoundConfig => sound;

	/// <summary>
	/// fulfilmentStatusChanged fires only when the value actually changes.
	/// </summary>
	public bool IsConditionFulfilled
	{
		get
		{
			return isConditionFulfilled;
		}
		set
		{
			if (isConditionFulfilled != value)
			{
				isConditionFulfilled = value;
				this.fulfilmentStatusChanged.Invoke();
			}
		}
	}

	/// <summary>
	/// With no specificity the condition counts as fulfilled.
	/// </summary>
	public void RefreshFulfilmentStatus()
	{
		if (specificity != null)
		{
			IsConditionFulfilled = specificity.IsConditionFulfilled;
		}
		else
		{
			IsConditionFulfilled = true;
		}
	}

	public override void Start()
	{
		base.Start();
		if (!dontPlaySoundOnOpen)
		{
			SoundConfig?.Play("open");
		}
		BasicManager<SequenceQueue>.instance.SequenceChanged.Invoke();
		BasicManager<TutorialManager>.instance.tutorialChanged.Invoke();
		if (specificity != null)
		{
			specificity.OnStartTutorialSequence();
		}
		// Runs after the specificity's start hook, so any state that hook sets is reflected.
		RefreshFulfilmentStatus();
	}

	public void Close()
	{
		SoundConfig?.Play("close");
		BasicManager<TutorialManager>.instance.QuitSequence(this);
		if (specificity != null)
		{
			specificity.OnCloseTutorialSequence();
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		// Null entries are skipped. The listed windows are destroyed together with the sequence.
		foreach (UIWindow item in from x in uIWindows
			where x != null
			select x)
		{
			UnityEngine.Object.Destroy(item.gameObject);
		}
	}
}
