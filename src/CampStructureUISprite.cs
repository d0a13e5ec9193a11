/*
 * Shows a camp structure's icon with a locked or unlocked sprite and a plain or hover color,
 * driven only by the unlock status and the selection state. Start subscribes RefreshVisuals to
 * selection and unlock status changes and applies the state once, and OnDestroy unsubscribes both.
 */
using UnityEngine;
using UnityEngine.Events;

public class CampStructureUISprite : BasicSprite
{
	[SerializeField]
	private CampStructureUI _campStructureUI;

	[SerializeField]
	private Sprite _spriteLocked;

	[SerializeField]
	private Sprite _spriteUnlocked;

	[SerializeField]
	private Color _colorLocked;

	[SerializeField]
	private Color _colorLockedHover;

	[SerializeField]
	private Color _colorUnlocked;

	[SerializeField]
	private Color _colorUnlockedHover;

	private CampStructure CampStructure => _campStructureUI.CampStructure;

	public override void Start()
	{
		base.Start();
		CampStructure.RepresentationConfig.SelectionChanged.AddListener(RefreshVisuals);
		CampStructure.UnlockController.UnlockStatusChanged += RefreshVisuals;
		RefreshVisuals();
	}

	private void RefreshVisuals()
	{
		RefreshSprite();
		RefreshColor();
	}

	/// <summary>
	/// Unlike the cursor and the arrow, any status other than unlocked, including unlocking, counts
	/// as locked here, and Specificity is not consulted.
	/// </summary>
	private void RefreshColor()
	{
		if (CampStructure.UnlockController.UnlockStatus == UnlockStatus.unlocked)
		{
			if (CampStructure.RepresentationConfig.IsSelected)
			{
				_spriteRenderer.color = _colorUnlockedHover;
			}
			else
			{
				_spriteRenderer.color = _colorUnlocked;
			}
		}
		else if (CampStructure.RepresentationConfig.IsSelected)
		{
			_spriteRenderer.color = _colorLockedHover;
		}
		else
		{
			_spriteRenderer.color = _colorLocked;
		}
	}

	private void RefreshSprite()
	{
		if (CampStructure.UnlockController.UnlockStatus == UnlockStatus.unlocked)
		{
			_spriteRenderer.sprite = _spriteUnlocked;
		}
		else
		{
			_spriteRenderer.sprite = _spriteLocked;
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		CampStructure.RepresentationConfig.SelectionChanged.RemoveListener(RefreshVisuals);
		if (CampStructure.UnlockController != null)
		{
			CampStructure.UnlockController.UnlockStatusChanged -= RefreshVisuals;
		}
	}
}
