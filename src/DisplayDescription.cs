/*
 * Text display whose string is the Description() of the object represented by the assigned
 * superordinate visual. When that object also implements IHasDynamicStrings, its
 * DynamicPropertiesChanged event refreshes the text from Start until OnDestroy.
 */
using UnityEngine;

// Displays the description of the represented object
public class DisplayDescription : LocalizedDisplay, ISubordinateUI
{
    [UnityEngine.Serialization.FormerlySerializedAs("superordinateRepresentation")] [SerializeField] private BasicVisual _superordinateRepresentation;

    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;

    public IHasDescription IHasDescription => RepresentedObject as IHasDescription;

    public override void Start()
    {
        base.Start();
        if (IHasDescription is IHasDynamicStrings obj)
            obj.DynamicPropertiesChanged.AddListener(RefreshDisplayText);
    }

    /// <summary>
    /// Requires the represented object to implement IHasDescription, since the cast above yields
    /// null otherwise.
    /// </summary>
    protected override string GrabLocalizedString()
    {
        return IHasDescription.Description();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (IHasDescription is IHasDynamicStrings obj)
            obj.DynamicPropertiesChanged.RemoveListener(RefreshDisplayText);
    }
}
