/*
 * Text display whose string is the Name() of the object represented by the superordinate visual.
 * If that object implements IHasDynamicStrings, its DynamicPropertiesChanged event triggers
 * RefreshDisplayText between Start and OnDestroy.
 */
using UnityEngine;

// Displays the name of the represented object
public class DisplayName : LocalizedDisplay, ISubordinateUI
{
    [UnityEngine.Serialization.FormerlySerializedAs("superordinateRepresentation")] [SerializeField] private BasicVisual _superordinateRepresentation;

    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;

    /// <summary>
    /// Null when the represented object does not implement IHasName; GrabLocalizedString requires
    /// that it does.
    /// </summary>
    public IHasName IHasName => RepresentedObject as IHasName;

    public override void Start()
    {
        base.Start();

        if (IHasName is IHasDynamicStrings obj)
            obj.DynamicPropertiesChanged.AddListener(RefreshDisplayText);
    }

    protected override string GrabLocalizedString()
    {
        return IHasName.Name();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        if (IHasName is IHasDynamicStrings obj)
            obj.DynamicPropertiesChanged.RemoveListener(RefreshDisplayText);
    }
}
