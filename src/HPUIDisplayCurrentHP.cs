/*
 * Shows the current HP of the object that the assigned superordinate visual represents, and hides
 * while that object's HPConfig reports death. Start wires the text refresh to current-HP and
 * max-HP changes and the visibility refresh to death changes. OnDestroy removes all three
 * handlers.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class HPUIDisplayCurrentHP : BasicDisplay, ISubordinateUI {
    [SerializeField, FormerlySerializedAs("superordinateRepresentation")]
    private BasicVisual _superordinateRepresentation;
    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;
    public IHasHPConfig IHasHPConfig => RepresentedObject as IHasHPConfig;
    /// <summary>
    /// Resolved again through the representation chain on every access. If the represented object
    /// isn't an IHasHPConfig, the cast yields null and reading HPConfig throws.
    /// </summary>
    public HPConfig HPConfig => (RepresentedObject as IHasHPConfig).HPConfig;

    public override bool IsVisible() => !HPConfig.IsDead;

    public override void Start() {
        base.Start();
        HPConfig.CurrentHPChanged += RefreshDisplayText;
        HPConfig.DeathStateChanged += RefreshVisibility;
        HPConfig.MaxHPChanged += RefreshDisplayText;
    }

    public override void RefreshDisplayText() {
        display.text = HPConfig.CurrentHP.ToString();
    }

    public override void OnDestroy() {
        base.OnDestroy();
        if (HPConfig != null) {
            HPConfig.CurrentHPChanged -= RefreshDisplayText;
            HPConfig.DeathStateChanged -= RefreshVisibility;
            HPConfig.MaxHPChanged -= RefreshDisplayText;
        }
    }
}
