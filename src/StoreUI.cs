/*
 * Store representation that takes its represented object from its RepresentationConfig and removes
 * itself from that config when destroyed.
 */
using UnityEngine;

public class StoreUI : UIElement, IRepresentation {
    [SerializeField]
    protected RepresentationConfig representationConfig;
    public RepresentationConfig RepresentationConfig => representationConfig;
    public IRepresentable RepresentedObject => RepresentationConfig.IRepresentable;

    public override void OnDestroy() {
        base.OnDestroy();
        RemoveFromRepresentations();
    }

    public void RemoveFromRepresentations() {
        RepresentationConfig.RemoveRepresentation(this);
    }
}
