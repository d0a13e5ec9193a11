/*
 * Represents an Act as a button on the level screen and mirrors the Act's state into an Animator.
 * Start parents the rider into the level screen's layout group and names it. It also subscribes
 * ExchangeValuesWithAnimator to selection, level and unlock-status changes, so the four animator
 * bools are pushed again whenever any of them changes. Pointer enter and exit raise the selection
 * event to trigger that same push. OnDestroy removes those subscriptions and drops the rider from
 * its representation config.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ActRider : UIButton, IRepresentation, IHasAnimator, IHasFMODSound
{
	[SerializeField]
	protected RepresentationConfig representationConfig;

	[SerializeField]
	private Animator animator;

	public RepresentationConfig RepresentationConfig => representationConfig;

	public IRepresentable RepresentedObject => RepresentationConfig.IRepresentable;

	public Act Act => RepresentedObject as Act;

	public Animator Animator => animator;

	/// <summary>
	/// Any valid TutorialManager hides the rider outright; otherwise visibility follows the Act's
	/// isHidden flag.
	/// </summary>
	public override bool IsVisible()
	{
		if (!BasicManager<TutorialManager>.IsInstanceValid)
		{
			return !Act.isHidden;
		}
		return false;
	}

	public override void Start()
	{
		base.Start();
		SetToLevelScreen();
		// For an Act whose Code is 3 the object is named "Act 3 Rider".
		base.name = "Act " + Act.Code + " Rider";
		RepresentationConfig.SelectionChanged.AddListener(ExchangeValuesWithAnimator);
		BasicManager<WorldManager>.instance.LevelChanged.AddListener(ExchangeValuesWithAnimator);
		BasicManager<WorldManager>.instance.LevelChanged.AddListener(RefreshVisibility);
		Act.lockConfig.UnlockStatusChanged += ExchangeValuesWithAnimator;
		// Keeps the animator's state and parameter values when the object is disabled, rather than
		// returning to defaults on re-enable.
		Animator.keepAnimatorStateOnDisable = true;
		// Initial push, since none of the subscribed events may fire before the rider is first
		// shown.
		ExchangeValuesWithAnimator();
	}

	private void SetToLevelScreen()
	{
		((Transform)base.transform).SetParent(((Component)BasicManager<ScreenManager>.instance.levelScreen.actRiderLayoutGroup).transform);
		base.transform.localPosition = Vector3.zero;
		base.transform.localScale = Vector3.one;
	}

	public override void OnPointerEnter(PointerEventData eventData)
	{
		base.OnPointerEnter(eventData);
		RepresentationConfig.SelectionChanged.Invoke();
	}

	public override void Click()
	{
		base.Click();
		Act.Click();
	}

	public void ExchangeValuesWithAnimator()
	{
		Animator.SetBool("canBeUnlocked", Act.lockConfig.CanBeUnlocked());
		Animator.SetBool("isMouseOver", RepresentationConfig.IsSelected);
		Animator.SetBool("unlocked", Act.lockConfig.UnlockStatus == UnlockStatus.unlocked);
		Animator.SetBool("active", Act.IsActive());
	}

	public override void OnPointerExit(PointerEventData eventData)
	{
		base.OnPointerExit(eventData);
		RepresentationConfig.SelectionChanged.Invoke();
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		RepresentationConfig?.SelectionChanged.RemoveListener(ExchangeValuesWithAnimator);
		// Unity's object comparison also treats a destroyed Act as null, so the unsubscribe is
		// skipped then.
		if ((Object)Act != null)
		{
			Act.lockConfig.UnlockStatusChanged -= ExchangeValuesWithAnimator;
		}
		if (BasicManager<WorldManager>.IsInstanceValid)
		{
			BasicManager<WorldManager>.instance.LevelChanged.RemoveListener(ExchangeValuesWithAnimator);
			BasicManager<WorldManager>.instance.LevelChanged.RemoveListener(RefreshVisibility);
		}
		RemoveFromRepresentations();
	}

	public void RemoveFromRepresentations()
	{
		RepresentationConfig.RemoveRepresentation(this);
	}
}
