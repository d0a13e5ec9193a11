/*
 * Shows a module icon whose visibility comes from an optional specificity component and is
 * re-checked whenever the module's selection changes. The module is reached through the
 * superordinate visual: cast to IRepresentation, it supplies the represented object, which is then
 * cast to Module.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class ModuleUICharm : BasicIcon, ISubordinateUI
{
    [FormerlySerializedAs("superordinateRepresentation")] [SerializeField]
    private BasicVisual _superordinateRepresentation;

    [SerializeField] protected ModuleUICharmSpecificity specificity;

    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;

    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;

    public Module Module => RepresentedObject as Module;

    public override void Start()
    {
        base.Start();

        // Subscribed here and removed in OnDestroy; if the visual is not an IRepresentation, the
        // chain throws, and if it does not represent a Module, Module is null and the call throws.
        Module.RepresentationConfig.SelectionChanged.AddListener(RefreshVisibility);
    }

    public override bool IsVisible()
    {
        // Unity's bool conversion of the component; with no specificity assigned, the base icon's
        // rule decides.
        if (specificity)
        {
            return specificity.IsVisible();
        }

        return base.IsVisible();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        Module.RepresentationConfig.SelectionChanged.RemoveListener(RefreshVisibility);
    }
}
