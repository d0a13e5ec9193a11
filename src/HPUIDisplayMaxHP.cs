/*
 * Shows the represented object's maxHP as text and hides while its HPConfig reports death. Text
 * refreshes on max-HP changes and visibility on death changes; OnDestroy removes both handlers.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class HPUIDisplayMaxHP : BasicDisplay, ISubordinateUI {
    [SerializeField, FormerlySerializedAs("superordinateRepresentation")]
    private BasicVisual _superordinateRepresentation;
    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;
    public HPConfig HPConfig => (RepresentedObject as IHasHPConfig).HPConfig;

    public override bool IsVisible() => !HPConfig.IsDead;

    public override void Start() {
        base.Start();
        HPConfig.DeathStateChanged += RefreshVisibility;
        HPConfig.MaxHPChanged += RefreshDisplayText;
    }

    public override void RefreshDisplayText() {
        // Reads the maxHP field directly, so only MaxHPChanged keeps this text current; current-HP
        // changes don't touch it.
        display.text = HPConfig.maxHP.ToString();
    }

    public override void OnDestroy() {
        base.OnDestroy();
        if (HPConfig != null) {
            HPConfig.DeathStateChanged -= RefreshVisibility;
            HPConfig.MaxHPChanged -= RefreshDisplayText;
        }
    }
}
