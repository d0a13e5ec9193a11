/*
 * Physical view of a StoreModular. On Start it moves onto the right event screen's event root and
 * points its world canvas at that screen's camera. It is visible while the store is currently
 * active, Show and Hide toggle every direct child, and visibility is rechecked on each level
 * change.
 */
using UnityEngine;

public class StoreModularPhysicalRepresentation : RepresentationPhysical {
    public ModuleRackPhysicalRepresentation moduleRackUI;
    public Canvas worldCanvas;

    public StoreModular Store() => RepresentedObject as StoreModular;

    public override bool IsVisible() => Store().CurrentlyActive;

    public override void Show() {
        base.Show();
        // Iterating a Transform visits only its direct children; deeper objects follow their
        // parent's active state.
        foreach (Transform child in transform) {
            child.gameObject.SetActive(true);
        }
    }

    public override void Hide() {
        base.Hide();
        foreach (Transform child in transform) {
            child.gameObject.SetActive(false);
        }
    }

    public override void Start() {
        base.Start();
        SetToEventScreen();
        if(BasicManager<WorldManager>.IsInstanceValid) {
            BasicManager<WorldManager>.instance.LevelChanged.AddListener(RefreshVisibility);
        }
    }

    private void SetToEventScreen() {
        // The local transform is reset after reparenting so the object sits at the root's origin
        // wherever it started.
        transform.SetParent(BasicManager<ScreenManager>.instance.eventScreenRight.EventRoot.transform);
        transform.localScale = Vector3.one;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.Euler(Vector3.zero);
        worldCanvas.worldCamera = BasicManager<ScreenManager>.instance.eventScreenRight.screenCamera;
    }

    public override void OnDestroy() {
        base.OnDestroy();
        if(BasicManager<WorldManager>.IsInstanceValid) {
            BasicManager<WorldManager>.instance.LevelChanged.RemoveListener(RefreshVisibility);
        }
    }
}
