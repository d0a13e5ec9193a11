/*
 * Shows a CampCell as the object held by its serialized RepresentationConfig, and on destroy
 * removes itself from that config's representations.
 */
using UnityEngine;

public class CampCellUI : BasicVisual, IRepresentation
{
    [SerializeField] protected RepresentationConfig representationConfig;
    public RepresentationConfig RepresentationConfig => representationConfig;
    public IRepresentable RepresentedObject => RepresentationConfig.IRepresentable;

    /// <summary>
    /// Null whenever the represented object is not a CampCell.
    /// </summary>
    public CampCell CampCell => RepresentedObject as CampCell;
    
    public override void OnDestroy()
    {
        base.OnDestroy();
        RemoveFromRepresentations();
    }

    public void RemoveFromRepresentations()
    {
        if (RepresentationConfig != null)
        {
            RepresentationConfig.RemoveRepresentation(this);
        }
    }
}
