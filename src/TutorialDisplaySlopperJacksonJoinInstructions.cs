/*
 * Three text displays mark the current step of a three-step tutorial, each judged from flags on a
 * shared specificity. Step 1 is active until HasChangedBetweenRacks. Step 2 is active from then
 * until HasPutTransferableModuleInBackpack. Step 3 is active from then until
 * HasPutTransferableModuleToJohnson. The classes differ in which events trigger a refresh: the
 * tutorial's change event, the happening's status change, or both.
 */
using UnityEngine;

public class TutorialDisplaySlopperJacksonJoinInstructions1 : LocalizedDisplaySpecificity
{
	[SerializeField]
	private HappeningSpecificitySlopperJacksonJoin _jacksonJoin;

	[SerializeField]
	private Color _colorActive;

	[SerializeField]
	private Color _colorInactive;

	/// <summary>
	/// Refreshes only on tutorial changes. There is no initial call, so the serialized colour shows
	/// until the first change.
	/// </summary>
	public override void Start()
	{
		base.Start();
		BasicManager<TutorialManager>.instance.tutorialChanged.AddListener(RefreshColor);
	}

	private void RefreshColor()
	{
		if (!_jacksonJoin.HasChangedBetweenRacks)
		{
			_localizedDisplay.display.color = _colorActive;
		}
		else
		{
			_localizedDisplay.display.color = _colorInactive;
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		BasicManager<TutorialManager>.instance.tutorialChanged.RemoveListener(RefreshColor);
	}
}
public class TutorialDisplaySlopperJacksonJoinInstructions2 : LocalizedDisplaySpecificity
{
	[SerializeField]
	private HappeningSpecificitySlopperJacksonJoin _jacksonJoin;

	[SerializeField]
	private Color _colorActive;

	[SerializeField]
	private Color _colorInactive;

	public override void Start()
	{
		base.Start();
		BasicManager<TutorialManager>.instance.tutorialChanged.AddListener(RefreshColor);
		_jacksonJoin.happening.statusChanged.AddListener(RefreshColor);
		// Applies the colour right away, so it is correct before any event arrives.
		RefreshColor();
	}

	private void RefreshColor()
	{
		if (_jacksonJoin.HasChangedBetweenRacks && !_jacksonJoin.HasPutTransferableModuleInBackpack)
		{
			_localizedDisplay.display.color = _colorActive;
		}
		else
		{
			_localizedDisplay.display.color = _colorInactive;
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		BasicManager<TutorialManager>.instance.tutorialChanged.RemoveListener(RefreshColor);
		// The happening may already be gone here, hence the null-conditional.
		_jacksonJoin.happening?.statusChanged.RemoveListener(RefreshColor);
	}
}
public class TutorialDisplaySlopperJacksonJoinInstructions3 : LocalizedDisplaySpecificity
{
	[SerializeField]
	private HappeningSpecificitySlopperJacksonJoin _jacksonJoin;

	[SerializeField]
	private Color _colorActive;

	[SerializeField]
	private Color _colorInactive;

	/// <summary>
	/// Listens only to the happening's status changes and makes no initial call.
	/// </summary>
	public override void Start()
	{
		base.Start();
		_jacksonJoin.happening.statusChanged.AddListener(RefreshColor);
	}

	private void RefreshColor()
	{
		if (_jacksonJoin.HasPutTransferableModuleInBackpack && !_jacksonJoin.HasPutTransferableModuleToJohnson)
		{
			_localizedDisplay.display.color = _colorActive;
		}
		else
		{
			_localizedDisplay.display.color = _colorInactive;
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		_jacksonJoin.happening?.statusChanged.RemoveListener(RefreshColor);
	}
}
