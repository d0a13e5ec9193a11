/*
 * Localized label shown only while the represented HPConfig reports death, the inverse of the HP
 * number displays. It refreshes visibility on each death-state change.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class HPUIDisplayUnconscious : LocalizedDisplay, ISubordinateUI {
    [SerializeField, FormerlySerializedAs("superordinateRepresentation")]
    private BasicVisual _superordinateRepresentation;
    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;
    public HPConfig HPConfig => (RepresentedObject as IHasHPConfig).HPConfig;

    public override bool IsVisible() => HPConfig.IsDead;

    public override void Start() {
        base.Start();
        HPConfig.DeathStateChanged += RefreshVisibility;
    }

    public override void OnDestroy() {
        base.OnDestroy();
        // Uses HPConfig's implicit conversion to bool as the existence check before unsubscribing.
        if (HPConfig) {
            HPConfig.DeathStateChanged -= RefreshVisibility;
        }
    }
}
