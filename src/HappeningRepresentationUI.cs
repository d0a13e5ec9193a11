/*
 * Moves a happening's UI representation onto the right event screen's half canvas at start, and
 * removes it from its representation config when it is destroyed.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class HappeningRepresentationUI : UIElement, IRepresentation
{    
    [FormerlySerializedAs("representationConfig")] [SerializeField] private RepresentationConfig _representationConfig;
    public RepresentationConfig RepresentationConfig => _representationConfig;
    public IRepresentable RepresentedObject => RepresentationConfig.IRepresentable;

    public override void Start()
    {
        base.Start();
        // Passing false keeps the local transform values relative to the new parent instead of
        // preserving the world placement.
        transform.SetParent(ScreenManager.instance.eventScreenRight.screenHalfCanvas.transform, false);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        RemoveFromRepresentations();
    }

    public void RemoveFromRepresentations()
    {
        RepresentationConfig?.RemoveRepresentation(this);
    }
}
