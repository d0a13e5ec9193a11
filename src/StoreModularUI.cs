/*
 * Screen-space store representation whose represented object comes from its RepresentationConfig.
 * On Start it moves under the right event screen's half canvas with a reset local transform. On
 * destroy it removes itself from that config.
 */
using UnityEngine;

public class StoreModularUI : UIElement, IRepresentation {
    [SerializeField]
    protected RepresentationConfig representationConfig;
    public RepresentationConfig RepresentationConfig => representationConfig;
    public IRepresentable RepresentedObject => RepresentationConfig.IRepresentable;

    public override void Start() {
        base.Start();
        SetToEventScreen();
    }

    private void SetToEventScreen() {
        transform.SetParent(BasicManager<ScreenManager>.instance.eventScreenRight.screenHalfCanvas.transform);
        transform.localScale = Vector3.one;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.Euler(Vector3.zero);
    }

    public override void OnDestroy() {
        base.OnDestroy();
        RemoveFromRepresentations();
    }

    public void RemoveFromRepresentations() {
        RepresentationConfig.RemoveRepresentation(this);
    }
}
