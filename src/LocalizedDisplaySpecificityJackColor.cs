/*
 * Localized text key for a jack's colour, refreshed whenever the module's wiring, the jack's
 * colour or its status effects change. Listeners are added in OnEnable and removed in OnDisable,
 * so updates arrive only while enabled.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class LocalizedDisplaySpecificityJackColor : LocalizedDisplaySpecificity, ISubordinateUI
{
	[FormerlySerializedAs("superordinateRepresentation")]
	[SerializeField]
	private BasicVisual _superordinateRepresentation;
	public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
	public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;

	public Jack Jack => RepresentedObject as Jack;
	/// <summary>
	/// Jack and Module assume the superordinate representation shows a Jack; any other type makes
	/// Jack null.
	/// </summary>
	public Module Module => Jack.Module;

    protected void OnEnable()
    {
		// All three events call the owning display's RefreshDisplayText, which rebuilds the text
		// from the current colour key.
		Module.ModuleWiring.wiringChanged.AddListener(_localizedDisplay.RefreshDisplayText);
		Jack.colorConfig.colorChanged.AddListener(_localizedDisplay.RefreshDisplayText);
        Jack.StatusEffectBucket.statusChanged.AddListener(_localizedDisplay.RefreshDisplayText);
    }

    /// <summary>
    /// The key is "ui-" followed by the jack's current colour string.
    /// </summary>
    public override string SpecificLocalizedStringID => "ui-" + Jack.colorConfig.Color.CurrentColorString();

    protected void OnDisable()
    {
		Module.ModuleWiring.wiringChanged.RemoveListener(_localizedDisplay.RefreshDisplayText);
		Jack.colorConfig.colorChanged.RemoveListener(_localizedDisplay.RefreshDisplayText);
        Jack.StatusEffectBucket.statusChanged.RemoveListener(_localizedDisplay.RefreshDisplayText);
    }
}
