/*
 * Shows the charm when the module has no crust effect, its first input is fully wired, and the
 * module plugged into that input does not list the sensor type among its additional types.
 * Visibility is re-checked on battle, turn and wiring changes; the listeners added in Start are
 * removed in OnDestroy.
 */
using UnityEngine;

public class ModuleUICharmSpecificityAmplifierCollectorWrongWiring : ModuleUICharmSpecificity
{
    [SerializeField] private ModuleType _moduleTypeSensor;
    [SerializeField] private StatusEffectConfig _statusEffectCrust;

    public override bool IsVisible()
    {
        // The && chain short-circuits, so OtherJack() is only read after IsFullyWired() is true
        // for input 0; inputs needs at least one element.
        return !Module.StatusEffectBucket.HasStatusEffect(_statusEffectCrust) &&
               Module.inputJackConfig.inputs[0].pluggingConfig.IsFullyWired() &&
               !Module.inputJackConfig.inputs[0].pluggingConfig.OtherJack().Module.Configuration.AdditionalTypes
                   .Contains(_moduleTypeSensor);
    }

    public override void Start()
    {
        base.Start();

        BasicManager<BattleManager>.instance.BattleChanged.AddListener(Charm.RefreshVisibility);
        BasicManager<BattleManager>.instance.CurrentTurnChanged.AddListener(Charm.RefreshVisibility);
        Module.ModuleWiring.wiringChanged.AddListener(Charm.RefreshVisibility);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        // At teardown the manager or module may already be gone, so each is checked before its
        // listeners are removed.
        if (BasicManager<BattleManager>.IsInstanceValid)
        {
            BasicManager<BattleManager>.instance.BattleChanged.RemoveListener(Charm.RefreshVisibility);
            BasicManager<BattleManager>.instance.CurrentTurnChanged.RemoveListener(Charm.RefreshVisibility);
        }

        if (Module)
        {
            Module.ModuleWiring?.wiringChanged.RemoveListener(Charm.RefreshVisibility);
        }
    }
}
