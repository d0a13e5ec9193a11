/*
 * Shows a module-tooltip note only when the module is wired and set to fire this turn, yet its
 * area target query finds nothing. IsVisible combines wiring, sequencing, a serialized status
 * effect that suppresses the note, an active battle and an empty target list. Start hooks
 * RefreshVisibility to each event that can change those inputs and evaluates visibility once
 * immediately. OnDestroy detaches the same handlers.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class LocalizedDisplaySpecificityTooltipModuleBladeNoTrigger : LocalizedDisplaySpecificity, ISubordinateUI
{
    [SerializeField, FormerlySerializedAs("superordinateRepresentation")]
    private BasicVisual _superordinateRepresentation;
    [SerializeField]
    private TargetQueryElementCombatantsAOE TargetQueryElement;
    [SerializeField]
    private StatusEffectConfig _statusEffectCrust;
    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;
    public Module Module => RepresentedObject as Module;

    public override bool IsVisible()
    {
        // The && chain short-circuits, so the CurrentBattle null check runs before battleSequence
        // is read. A module carrying _statusEffectCrust never shows the note. Visibility requires
        // PossibleTargets to return a count of exactly 0.
        return Module.ModuleWiring.IsSufficientlyWiredForProperActivation()
        && Module.ModuleAbility.WillBeFiredThisTurn()
        && !Module.StatusEffectBucket.HasStatusEffect(_statusEffectCrust)
        && BasicManager<BattleManager>.instance.CurrentBattle != null
        && TargetQueryElement.PossibleTargets(BasicManager<SequenceQueue>.instance.CurrentSequence, BasicManager<BattleManager>.instance.CurrentBattle.battleSequence).Count == 0;
    }
    public override void Start()
    {
        base.Start();
        BasicManager<BattleManager>.instance.BattleChanged.AddListener(_localizedDisplay.RefreshVisibility);
        BasicManager<BattleManager>.instance.CurrentTurnChanged.AddListener(_localizedDisplay.RefreshVisibility);
        Module.ModuleAbility.sequencingStatusChanged.AddListener(_localizedDisplay.RefreshVisibility);
        Module.StatusEffectBucket.statusChanged.AddListener(_localizedDisplay.RefreshVisibility);
        Module.ChargeConfig.ChargeValueChanged += _localizedDisplay.RefreshVisibility;
        Module.ModuleWiring.wiringChanged.AddListener(_localizedDisplay.RefreshVisibility);
        // This first evaluation sets visibility correctly before any subscribed event fires.
        _localizedDisplay.RefreshVisibility();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // The battle manager may already be destroyed during teardown, so its listeners are
        // removed only while it is valid.
        if (BasicManager<BattleManager>.IsInstanceValid)
        {
            BasicManager<BattleManager>.instance.BattleChanged.RemoveListener(_localizedDisplay.RefreshVisibility);
            BasicManager<BattleManager>.instance.CurrentTurnChanged.RemoveListener(_localizedDisplay.RefreshVisibility);
        }
        // Unity's bool conversion skips cleanup when the module is missing or destroyed.
        if (Module)
        {
            Module.StatusEffectBucket.statusChanged.RemoveListener(_localizedDisplay.RefreshVisibility);
            Module.ModuleAbility?.sequencingStatusChanged.RemoveListener(_localizedDisplay.RefreshVisibility);
            Module.ChargeConfig.ChargeValueChanged -= _localizedDisplay.RefreshVisibility;
            Module.ModuleWiring?.wiringChanged.RemoveListener(_localizedDisplay.RefreshVisibility);
        }
    }
}
