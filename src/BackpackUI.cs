/*
 * Exposes the object named by its RepresentationConfig as the thing this UI element represents.
 * When destroyed, it removes itself from that config's representations so the config keeps no
 * reference to a dead element.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BackpackUI : UIElement, IRepresentation
{
    [SerializeField] protected RepresentationConfig representationConfig;
    public RepresentationConfig RepresentationConfig => representationConfig;

    public IRepresentable RepresentedObject => RepresentationConfig.IRepresentable;

    public override void OnDestroy()
    {
        base.OnDestroy();
        RemoveFromRepresentations();
    }

    public void RemoveFromRepresentations()
    {
        RepresentationConfig.RemoveRepresentation(this);
    }
}
