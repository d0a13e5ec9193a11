/*
 * Tooltip behavior for a camp structure. It skips the timer while the structure is unlocking,
 * takes its position from a serialized choice, and mirrors the unlock status into animator bools.
 * Start wires unlock status changes to the animator sync and to tooltip visibility. It also names
 * the object after the structure code and applies the position and animator values once.
 */
using FMODUnity;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;
using UnityUtils;

public class TooltipSpecificityCampStructure : TooltipSpecificity, IHasAnimator
{
	[SerializeField] Vector3 positionRegular;
	[SerializeField] Vector3 positionAlternative;

	[SerializeField] private Animator animator;
	[SerializeField] private bool _demandsAlternativeTooltipPosition;



	private CampStructure CampStructure => RepresentedObject as CampStructure;
	public Animator Animator => animator;



	public override bool IgnoreTimer()
	{
		return CampStructure.UnlockController.UnlockStatus == UnlockStatus.unlocking;
	}

	public override bool OnAlternativePosition()
	{
		return _demandsAlternativeTooltipPosition;
	}



	public override void Start()
	{
		base.Start();

		CampStructure.UnlockController.UnlockStatusChanged += ExchangeValuesWithAnimator;
		CampStructure.UnlockController.UnlockStatusChanged += tooltip.RefreshVisibility;
		name = $"Tooltip CampStructure {CampStructure.Code}";

		RefreshPosition();

		if (Animator)
		{
			// Keeps the animator state across disabling, so the unlock bools set here survive
			// while the tooltip is hidden.
			Animator.keepAnimatorStateOnDisable = true;
		}
		ExchangeValuesWithAnimator();
	}

	protected void RefreshPosition()
	{
		if (OnAlternativePosition())
		{
			transform.localPosition = positionAlternative;
		}
		else
		{
			transform.localPosition = positionRegular;
		}
	}

	public void ExchangeValuesWithAnimator()
	{
		// At most one of these bools is true, because the status cannot equal both values.
		Animator.SetBool("unlocking", CampStructure.UnlockController.UnlockStatus == UnlockStatus.unlocking);
		Animator.SetBool("unlocked", CampStructure.UnlockController.UnlockStatus == UnlockStatus.unlocked);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		if (CampStructure && CampStructure.UnlockController)
		{
			CampStructure.UnlockController.UnlockStatusChanged -= ExchangeValuesWithAnimator;
			CampStructure.UnlockController.UnlockStatusChanged -= tooltip.RefreshVisibility;
		}
	}
}
