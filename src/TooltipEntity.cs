/*
 * A tooltip for a represented object that merges its own timer and visibility rules with an
 * optional specificity component. Visibility and countdown need both the base rule and the
 * specificity to agree, while skipping the timer needs either one. It reacts to selection changes
 * of its RepresentationConfig and to the input manager's automatic-tooltip setting. On destroy it
 * detaches those listeners and removes itself from the config.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Localization;

public class TooltipEntity : TooltipBasic, IRepresentation
{
	[SerializeField] protected RepresentationConfig representationConfig;
	/// <summary>
	/// One-shot flag. It is set when automatic tooltips apply to a selected entity under
	/// navigation, and cleared by the next IgnoreTimer call.
	/// </summary>
	private bool _ignoreTimerOnce;

	public RepresentationConfig RepresentationConfig => representationConfig;
	public IRepresentable RepresentedObject => RepresentationConfig.IRepresentable;

	public virtual bool OnAlternativePosition()
	{
		return specificity && specificity.OnAlternativePosition();
	}

	public override bool IsVisible()
	{
		return specificity ? base.IsVisible() && specificity.IsVisible() : base.IsVisible();
	}

	public override bool IgnoreTimer()
	{
		// Reading the flag clears it, so a true from it is reported only once even if IgnoreTimer
		// is called again.
		bool ignoreTimer = _ignoreTimerOnce;
		if (specificity)
		{
			ignoreTimer |= specificity.IgnoreTimer();
		}
		_ignoreTimerOnce = false;
		return ignoreTimer;
	}



	public override void Start()
	{
		base.Start();
		RepresentationConfig.SelectionChanged.AddListener(CheckForTimerStartEnd);
		RepresentationConfig.SelectionChanged.AddListener(RefreshVisibility);
		BasicManager<InputManager>.instance.ShowTooltipsAutomaticallyChanged += OnShowTooltipsAutomaticallyChanged;
	}

	protected override bool ShouldCountDown()
	{
		bool shouldCountDown = RepresentationConfig.IsSelected;
		if (shouldCountDown)
		{
			// The automatic-tooltip setting gates the countdown only while navigation input is in
			// use.
			if (BasicManager<InputManager>.IsInstanceValid && BasicManager<InputManager>.instance.IsUsingNavigation)
			{
				shouldCountDown &= BasicManager<InputManager>.instance.ShowTooltipsAutomatically;
			}
			if (specificity)
			{
				shouldCountDown &= specificity.ShouldCountDown;
			}
		}
		return shouldCountDown;
	}



	public override void OnDestroy()
	{
		base.OnDestroy();
		RepresentationConfig.SelectionChanged.RemoveListener(CheckForTimerStartEnd);
		RepresentationConfig.SelectionChanged.RemoveListener(RefreshVisibility);
		if (BasicManager<InputManager>.IsInstanceValid)
		{
			BasicManager<InputManager>.instance.ShowTooltipsAutomaticallyChanged -= OnShowTooltipsAutomaticallyChanged;
		}
		RemoveFromRepresentations();
	}

	public void RemoveFromRepresentations()
	{
		RepresentationConfig.RemoveRepresentation(this);
	}

	private void OnShowTooltipsAutomaticallyChanged()
	{
		if (RepresentationConfig.IsSelected && BasicManager<InputManager>.instance.IsUsingNavigation && BasicManager<InputManager>.instance.ShowTooltipsAutomatically)
		{
			_ignoreTimerOnce = true;
			RefreshVisibility();
		}
		CheckForTimerStartEnd();
	}
}
