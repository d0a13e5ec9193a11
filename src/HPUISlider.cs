/*
 * Health bar for whatever the superordinate representation shows: the slider value is the HP
 * percentage and the fill turns red, yellow or green by HP level, both refreshed on every current-
 * or max-HP change.
 */
using FMODUnity;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class HPUISlider : UIElement, ISubordinateUI
{
	[SerializeField]
	[FormerlySerializedAs("superordinateRepresentation")]
	private BasicVisual _superordinateRepresentation;

	public Slider slider;

	public Image fill;

	public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;

	public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;

	public HPConfig HPConfig => (RepresentedObject as IHasHPConfig).HPConfig;

	public override void Start()
	{
		base.Start();
		// Objects without an HPConfig get no subscriptions, and the slider keeps its authored
		// value.
		if (!(SuperordinateRepresentation.RepresentedObject is IHasHPConfig))
		{
			return;
		}
		HPConfig.MaxHPChanged += RefreshSliderValue;
		HPConfig.MaxHPChanged += RefreshSliderColor;
		HPConfig.CurrentHPChanged += RefreshSliderValue;
		HPConfig.CurrentHPChanged += RefreshSliderColor;
		RefreshSliderValue();
		RefreshSliderColor();
	}

	protected void RefreshSliderValue()
	{
		slider.value = HPConfig.Percent();
	}

	protected void RefreshSliderColor()
	{
		// Critical is tested before low, so a state that is both shows red.
		if (HPConfig.IsCritical())
		{
			fill.color = Color.red;
		}
		else if (HPConfig.IsLow())
		{
			fill.color = Color.yellow;
		}
		else
		{
			fill.color = Color.green;
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		// Mirrors the type check in Start, so nothing is unsubscribed that was never subscribed.
		if (SuperordinateRepresentation.RepresentedObject is IHasHPConfig && HPConfig != null)
		{
			HPConfig.CurrentHPChanged -= RefreshSliderValue;
			HPConfig.CurrentHPChanged -= RefreshSliderColor;
			HPConfig.MaxHPChanged -= RefreshSliderValue;
			HPConfig.MaxHPChanged -= RefreshSliderColor;
		}
	}
}
