/*
 * Drives the arrow marker over a camp structure. It shows when the current camp visit allows a
 * downpayment on the structure, or when the structure is unlocked and has a Specificity, and it
 * swaps the animator between a purple and a green override controller for those two cases. Start
 * subscribes RefreshVisuals to plasma, level sequence, selection, unlock, downpayment and camp
 * unlock events. OnDestroy removes them again, first checking that the managers and the structure
 * still exist.
 */
using UnityEngine;
using UnityEngine.Events;

public class CampStructureUIArrow : BasicSprite, IHasAnimator
{
	[SerializeField]
	private CampStructureUI _campStructureUI;

	[SerializeField]
	private Animator _animator;

	[SerializeField]
	private AnimatorOverrideController _animatorControllerGreen;

	[SerializeField]
	private AnimatorOverrideController _animatorControllerPurple;

	private CampStructure CampStructure => _campStructureUI.CampStructure;

	public Animator Animator => _animator;

	/// <summary>
	/// The downpayment case is tested first and needs the current level sequence to be a camp
	/// visit, so outside a visit only the unlocked-with-Specificity case can make the arrow
	/// visible.
	/// </summary>
	public override bool IsVisible()
	{
		LevelSequenceCampVisit levelSequenceCampVisit = BasicManager<SequenceQueue>.instance.CurrentLevelSequence as LevelSequenceCampVisit;
		if (levelSequenceCampVisit != null && CampStructure.UnlockController.AllowsDownpayment(levelSequenceCampVisit))
		{
			return true;
		}
		if (CampStructure.UnlockController.UnlockStatus == UnlockStatus.unlocked && (bool)CampStructure.Specificity)
		{
			return true;
		}
		return false;
	}

	public override void Start()
	{
		base.Start();
		BasicManager<EconomyManager>.instance.PlasmaAmountChanged += RefreshVisuals;
		BasicManager<SequenceQueue>.instance.LevelSequenceChanged.AddListener(OnLevelSequenceChanged);
		CampStructure.RepresentationConfig.SelectionChanged.AddListener(RefreshVisuals);
		CampStructure.UnlockController.UnlockStatusChanged += RefreshVisuals;
		CampStructure.UnlockController.DownpaymentStatusChanged += RefreshVisuals;
		CampStructure.Camp.StructureUnlocked.AddListener(RefreshVisuals);
		// Applies the current state once at start, so the arrow is correct before any subscribed
		// event fires.
		RefreshVisuals();
	}

	private void OnLevelSequenceChanged(LevelSequence oldSequence, LevelSequence newSequence)
	{
		RefreshVisuals();
	}

	private void RefreshVisuals()
	{
		RefreshVisibility();
		RefreshAnimatorController();
	}

	public void ExchangeValuesWithAnimator()
	{
	}

	/// <summary>
	/// Uses the same test order as IsVisible, so purple wins when both cases hold; when neither
	/// holds, the controller assigned earlier is kept.
	/// </summary>
	private void RefreshAnimatorController()
	{
		LevelSequenceCampVisit levelSequenceCampVisit = BasicManager<SequenceQueue>.instance.CurrentLevelSequence as LevelSequenceCampVisit;
		if (levelSequenceCampVisit != null && CampStructure.UnlockController.AllowsDownpayment(levelSequenceCampVisit))
		{
			_animator.runtimeAnimatorController = _animatorControllerPurple;
		}
		else if (CampStructure.UnlockController.UnlockStatus == UnlockStatus.unlocked && (bool)CampStructure.Specificity)
		{
			_animator.runtimeAnimatorController = _animatorControllerGreen;
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		if (BasicManager<EconomyManager>.IsInstanceValid)
		{
			BasicManager<EconomyManager>.instance.PlasmaAmountChanged -= RefreshVisuals;
		}
		if (BasicManager<SequenceQueue>.IsInstanceValid)
		{
			BasicManager<SequenceQueue>.instance.LevelSequenceChanged.RemoveListener(OnLevelSequenceChanged);
		}
		if ((bool)CampStructure)
		{
			CampStructure.Camp.StructureUnlocked.RemoveListener(RefreshVisuals);
			CampStructure.RepresentationConfig.SelectionChanged.RemoveListener(RefreshVisuals);
			if (CampStructure.UnlockController != null)
			{
				CampStructure.UnlockController.UnlockStatusChanged -= RefreshVisuals;
				CampStructure.UnlockController.DownpaymentStatusChanged -= RefreshVisuals;
			}
		}
	}
}
