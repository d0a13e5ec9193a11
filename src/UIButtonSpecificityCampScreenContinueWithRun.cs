/*
 * Shows the camp screen's continue button only when the tutorial manager exists and reports the
 * vending machine opened, and passes that same condition to the animator.
 */
using UnityEngine;

public class UIButtonSpecificityCampScreenContinueWithRun : UIButtonSpecificity, IHasAnimator
{
	[SerializeField]
	private Animator _animator;

	public Animator Animator => _animator;

	public override bool IsVisible()
	{
		return BasicManager<TutorialManager>.IsInstanceValid && BasicManager<TutorialManager>.instance.HasOpenedVendingMachine;
	}

	public void OnEnable()
	{
		_uiButton.Refresh();
	}

	public void ExchangeValuesWithAnimator()
	{
		Animator.SetBool("isConditionFulfilled", IsVisible());
	}
}
