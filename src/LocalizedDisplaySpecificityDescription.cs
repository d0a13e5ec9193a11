/*
 * Replaces the owning display's string with the Description() of the object represented by the
 * superordinate visual, bypassing the base lookup by string ID. If that object implements
 * IHasDynamicStrings, its DynamicPropertiesChanged event refreshes the owning LocalizedDisplay
 * from Start until OnDestroy.
 */
using UnityEngine;
using UnityEngine.Serialization;

// Displays the description of the represented object
public class LocalizedDisplaySpecificityDescription : LocalizedDisplaySpecificity, ISubordinateUI
{
    [UnityEngine.Serialization.FormerlySerializedAs("superordinateRepresentation")] [SerializeField] private BasicVisual _superordinateRepresentation;

    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;

    public IHasDescription IHasDescription => RepresentedObject as IHasDescription;

    public override void Start()
    {
        base.Start();
        if (IHasDescription is IHasDynamicStrings obj)
            obj.DynamicPropertiesChanged.AddListener(_localizedDisplay.RefreshDisplayText);
    }

    /// <summary>
    /// Requires the represented object to implement IHasDescription; no dynamic content is injected
    /// here.
    /// </summary>
    public override string GrabLocalizedString()
    {
        return IHasDescription.Description();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (IHasDescription is IHasDynamicStrings obj)
            obj.DynamicPropertiesChanged.RemoveListener(_localizedDisplay.RefreshDisplayText);
    }
}
