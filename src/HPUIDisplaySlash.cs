/*
 * Separator of the HP readout that shares its siblings' visibility rule: it is hidden while the
 * represented HPConfig reports death.
 */
using UnityEngine;
using UnityEngine.Serialization;


public class HPUIDisplaySlash : BasicDisplay, ISubordinateUI {
    [SerializeField, FormerlySerializedAs("superordinateRepresentation")]
    private BasicVisual _superordinateRepresentation;
    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;
    public HPConfig HPConfig => (RepresentedObject as IHasHPConfig).HPConfig;

    public override bool IsVisible() => !HPConfig.IsDead;
    public override void Start() {
        base.Start();
        // No RefreshDisplayText override is declared here, so current-HP changes run the inherited
        // BasicDisplay refresh.
        HPConfig.CurrentHPChanged += RefreshDisplayText;
        HPConfig.DeathStateChanged += RefreshVisibility;
    }
    public override void OnDestroy() {
        base.OnDestroy();
        // Handlers must be removed from the same HPConfig they were added to, and the chain lookup
        // resolves it again here.
        if (HPConfig != null) {
            HPConfig.CurrentHPChanged -= RefreshDisplayText;
            HPConfig.DeathStateChanged -= RefreshVisibility;
        }
    }
}
