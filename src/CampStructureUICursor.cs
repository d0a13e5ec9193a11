/*
 * Swaps the sprite and the tint of a camp structure's selection cursor according to its unlock and
 * downpayment state and whether it is selected. It listens to the same economy, level sequence,
 * selection, unlock, downpayment and camp events as the arrow. Every event runs RefreshVisuals,
 * which sets the sprite and then the color from the current state rather than from the event's
 * data.
 */
using UnityEngine;
using UnityEngine.Events;

public class CampStructureUICursor : BasicSprite
{
	[SerializeField]
	private CampStructureUI _campStructureUI;

	[SerializeField]
	private Sprite _spriteThin;

	[SerializeField]
	private Sprite _spriteBold;

	[SerializeField]
	private Color _colorLockedMuted;

	[SerializeField]
	private Color _colorLockedHover;

	[SerializeField]
	private Color _colorAlreadyPutDownpaymentMuted;

	[SerializeField]
	private Color _colorAlreadyPutDownpaymentHover;

	[SerializeField]
	private Color _colorAllowsDownpaymentMuted;

	[SerializeField]
	private Color _colorAllowsDownpaymentHover;

	[SerializeField]
	private Color _colorUnlockedMuted;

	[SerializeField]
	private Color _colorUnlockedHover;

	private CampStructure CampStructure => _campStructureUI.CampStructure;

	public override void Start()
	{
		base.Start();
		BasicManager<EconomyManager>.instance.PlasmaAmountChanged += RefreshVisuals;
		BasicManager<SequenceQueue>.instance.LevelSequenceChanged.AddListener(OnLevelSequenceChanged);
		CampStructure.RepresentationConfig.SelectionChanged.AddListener(RefreshVisuals);
		CampStructure.UnlockController.UnlockStatusChanged += RefreshVisuals;
		CampStructure.UnlockController.DownpaymentStatusChanged += RefreshVisuals;
		CampStructure.Camp.StructureUnlocked.AddListener(RefreshVisuals);
		RefreshVisuals();
	}

	private void OnLevelSequenceChanged(LevelSequence oldSequence, LevelSequence newSequence)
	{
		RefreshVisuals();
	}

	private void RefreshVisuals()
	{
		RefreshSprite();
		RefreshColor();
	}

	/// <summary>
	/// Colors are chosen in priority order: unlocked with a Specificity, then downpayment allowed
	/// in the current camp visit, then a downpayment already placed on a still locked structure,
	/// then the locked pair. Each case picks its Hover color when the structure is selected and its
	/// Muted color otherwise. Unlocked is tested before downpayment here, the reverse of
	/// RefreshSprite.
	/// </summary>
	private void RefreshColor()
	{
		CampStructureUnlockController unlockController = CampStructure.UnlockController;
		if (unlockController.UnlockStatus == UnlockStatus.unlocked && (bool)CampStructure.Specificity)
		{
			if (CampStructure.RepresentationConfig.IsSelected)
			{
				_spriteRenderer.color = _colorUnlockedHover;
			}
			else
			{
				_spriteRenderer.color = _colorUnlockedMuted;
			}
			return;
		}
		LevelSequenceCampVisit levelSequenceCampVisit = BasicManager<SequenceQueue>.instance.CurrentLevelSequence as LevelSequenceCampVisit;
		if (levelSequenceCampVisit != null && unlockController.AllowsDownpayment(levelSequenceCampVisit))
		{
			if (CampStructure.RepresentationConfig.IsSelected)
			{
				_spriteRenderer.color = _colorAllowsDownpaymentHover;
			}
			else
			{
				_spriteRenderer.color = _colorAllowsDownpaymentMuted;
			}
			return;
		}
		LevelSequenceCampVisit levelSequenceCampVisit2 = BasicManager<SequenceQueue>.instance.CurrentLevelSequence as LevelSequenceCampVisit;
		// Requires the status to be exactly locked, so a structure in the unlocking state with a
		// downpayment falls through to the locked colors.
		if (levelSequenceCampVisit2 != null && levelSequenceCampVisit2.DidAlreadyPutDownpayment(CampStructure.Configuration) && unlockController.UnlockStatus == UnlockStatus.locked)
		{
			if (CampStructure.RepresentationConfig.IsSelected)
			{
				_spriteRenderer.color = _colorAlreadyPutDownpaymentHover;
			}
			else
			{
				_spriteRenderer.color = _colorAlreadyPutDownpaymentMuted;
			}
		}
		else if (CampStructure.RepresentationConfig.IsSelected)
		{
			_spriteRenderer.color = _colorLockedHover;
		}
		else
		{
			_spriteRenderer.color = _colorLockedMuted;
		}
	}

	/// <summary>
	/// Bold marks the two actionable cases, downpayment allowed or unlocked with a Specificity;
	/// every other state gets the thin sprite.
	/// </summary>
	private void RefreshSprite()
	{
		if (BasicManager<SequenceQueue>.instance.CurrentLevelSequence is LevelSequenceCampVisit levelSequenceCampVisit && CampStructure.UnlockController.AllowsDownpayment(levelSequenceCampVisit))
		{
			_spriteRenderer.sprite = _spriteBold;
		}
		else if (CampStructure.UnlockController.UnlockStatus == UnlockStatus.unlocked && (bool)CampStructure.Specificity)
		{
			_spriteRenderer.sprite = _spriteBold;
		}
		else
		{
			_spriteRenderer.sprite = _spriteThin;
		}
	}

	/// <summary>
	/// Manager listeners are removed only while those managers still exist, but the structure's own
	/// listeners are removed without a check on the structure.
	/// </summary>
	public override void OnDestroy()
	{
		base.OnDestroy();
		if (BasicManager<SequenceQueue>.IsInstanceValid)
		{
			BasicManager<SequenceQueue>.instance.LevelSequenceChanged.RemoveListener(OnLevelSequenceChanged);
		}
		if (BasicManager<EconomyManager>.IsInstanceValid)
		{
			BasicManager<EconomyManager>.instance.PlasmaAmountChanged -= RefreshVisuals;
		}
		CampStructure.Camp.StructureUnlocked.RemoveListener(RefreshVisuals);
		CampStructure.RepresentationConfig.SelectionChanged.RemoveListener(RefreshVisuals);
		if (CampStructure.UnlockController != null)
		{
			CampStructure.UnlockController.UnlockStatusChanged -= RefreshVisuals;
			CampStructure.UnlockController.DownpaymentStatusChanged -= RefreshVisuals;
		}
	}
}
