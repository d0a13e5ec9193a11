/*
 * Three checklist icons follow the three tutorial steps. Each shows the checked sprite once its
 * step's flag is set, and the active colour only while its step is the current one, meaning the
 * previous flag is set and its own flag is not. Icon 1 refreshes on tutorial changes, icon 3 on
 * the happening's status changes, and icon 2 on both.
 */
using UnityEngine;

public class TutorialIconSlopperJacksonJoinInstructions1 : IconSpecificity
{
	[SerializeField]
	private HappeningSpecificitySlopperJacksonJoin _jacksonJoin;

	[SerializeField]
	private Sprite _spriteEmpty;

	[SerializeField]
	private Sprite _spriteChecked;

	[SerializeField]
	private Color _colorActive;

	[SerializeField]
	private Color _colorInactive;

	public override void Start()
	{
		base.Start();
		BasicManager<TutorialManager>.instance.tutorialChanged.AddListener(RefreshIcon);
		BasicManager<TutorialManager>.instance.tutorialChanged.AddListener(RefreshColor);
		// Both the sprite and the colour are set on start.
		RefreshIcon();
		RefreshColor();
	}

	/// <summary>
	/// Checked once the player has changed between racks.
	/// </summary>
	private void RefreshIcon()
	{
		if (_jacksonJoin.HasChangedBetweenRacks)
		{
			_icon.image.sprite = _spriteChecked;
		}
		else
		{
			_icon.image.sprite = _spriteEmpty;
		}
	}

	/// <summary>
	/// Active only while step 1 is still open. The colour is inverted relative to the sprite, so a
	/// checked icon is always dimmed.
	/// </summary>
	private void RefreshColor()
	{
		if (!_jacksonJoin.HasChangedBetweenRacks)
		{
			_icon.image.color = _colorActive;
		}
		else
		{
			_icon.image.color = _colorInactive;
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		BasicManager<TutorialManager>.instance.tutorialChanged.RemoveListener(RefreshIcon);
		BasicManager<TutorialManager>.instance.tutorialChanged.RemoveListener(RefreshColor);
	}
}
/// <summary>
/// Second step: checked once the transferable module is in the backpack.
/// </summary>
public class TutorialIconSlopperJacksonJoinInstructions2 : IconSpecificity
{
	[SerializeField]
	private HappeningSpecificitySlopperJacksonJoin _jacksonJoin;

	[SerializeField]
	private Sprite _spriteEmpty;

	[SerializeField]
	private Sprite _spriteChecked;

	[SerializeField]
	private Color _colorActive;

	[SerializeField]
	private Color _colorInactive;

	public override void Start()
	{
		base.Start();
		_jacksonJoin.happening.statusChanged.AddListener(RefreshIcon);
		_jacksonJoin.happening.statusChanged.AddListener(RefreshColor);
		// Colour also depends on HasChangedBetweenRacks, so it is refreshed on tutorial changes as
		// well. The sprite refreshes only on status changes.
		BasicManager<TutorialManager>.instance.tutorialChanged.AddListener(RefreshColor);
		RefreshIcon();
		RefreshColor();
	}

	private void RefreshIcon()
	{
		if (_jacksonJoin.HasPutTransferableModuleInBackpack)
		{
			_icon.image.sprite = _spriteChecked;
		}
		else
		{
			_icon.image.sprite = _spriteEmpty;
		}
	}

	private void RefreshColor()
	{
		if (_jacksonJoin.HasChangedBetweenRacks && !_jacksonJoin.HasPutTransferableModuleInBackpack)
		{
			_icon.image.color = _colorActive;
		}
		else
		{
			_icon.image.color = _colorInactive;
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		_jacksonJoin.happening?.statusChanged.RemoveListener(RefreshIcon);
		_jacksonJoin.happening?.statusChanged.RemoveListener(RefreshColor);
		BasicManager<TutorialManager>.instance.tutorialChanged.RemoveListener(RefreshColor);
	}
}
/// <summary>
/// Third step: checked once the transferable module has been put to Johnson.
/// </summary>
public class TutorialIconSlopperJacksonJoinInstructions3 : IconSpecificity
{
	[SerializeField]
	private HappeningSpecificitySlopperJacksonJoin _jacksonJoin;

	[SerializeField]
	private Sprite _spriteEmpty;

	[SerializeField]
	private Sprite _spriteChecked;

	[SerializeField]
	private Color _colorActive;

	[SerializeField]
	private Color _colorInactive;

	public override void Start()
	{
		base.Start();
		_jacksonJoin.happening.statusChanged.AddListener(RefreshIcon);
		_jacksonJoin.happening.statusChanged.AddListener(RefreshColor);
		RefreshIcon();
		RefreshColor();
	}

	private void RefreshIcon()
	{
		if (_jacksonJoin.HasPutTransferableModuleToJohnson)
		{
			_icon.image.sprite = _spriteChecked;
		}
		else
		{
			_icon.image.sprite = _spriteEmpty;
		}
	}

	private void RefreshColor()
	{
		// Active after step 2 is done and until step 3 is done.
		if (_jacksonJoin.HasPutTransferableModuleInBackpack && !_jacksonJoin.HasPutTransferableModuleToJohnson)
		{
			_icon.image.color = _colorActive;
		}
		else
		{
			_icon.image.color = _colorInactive;
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		_jacksonJoin.happening?.statusChanged.RemoveListener(RefreshIcon);
		_jacksonJoin.happening?.statusChanged.RemoveListener(RefreshColor);
	}
}
