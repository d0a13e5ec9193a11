/*
 * Warning row whose visibility depends on the module's first input. It is hidden when the module
 * has the crust status effect, when that input is not fully wired, or when the module on the
 * input's other end lists the sensor type among its additional types. Otherwise it is shown.
 * Visibility is rechecked on battle change, turn change and rewiring.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class TooltipModulePropertyWarningModifierNotWiredBehindCollector : TooltipModuleProperty
{
    [SerializeField]
    private ModuleType _moduleTypeSensor;
    [SerializeField]
    private StatusEffectConfig _statusEffectCrust;

    public override bool IsVisible() 
    {
        if (this.Module.StatusEffectBucket.HasStatusEffect(_statusEffectCrust, false))
        {
            return false;
        }

        // Requires at least one input jack, because inputs[0] throws on a module with none.
        if (!this.Module.inputJackConfig.inputs[0].pluggingConfig.IsFullyWired())
        {
            return false;
        }

        // OtherJack is reached only after the fully-wired check above has passed.
        if (this.Module.inputJackConfig.inputs[0].pluggingConfig.OtherJack().Module.Configuration.AdditionalTypes.Contains(_moduleTypeSensor))
        {
            return false;
        }

        return true;
    }

    public override void Start()
    {
        base.Start();
        BasicManager<BattleManager>.instance.BattleChanged.AddListener(RefreshVisibility);
	    BasicManager<BattleManager>.instance.CurrentTurnChanged.AddListener(RefreshVisibility);
        this.Module.ModuleWiring.wiringChanged.AddListener(RefreshVisibility);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        if (BasicManager<BattleManager>.IsInstanceValid)
        {
            BasicManager<BattleManager>.instance.BattleChanged.RemoveListener(RefreshVisibility);
            BasicManager<BattleManager>.instance.CurrentTurnChanged.RemoveListener(RefreshVisibility);
        }
        
        if (this.Module)
        {
            this.Module.ModuleWiring?.wiringChanged.RemoveListener(RefreshVisibility);
        }
    }
}
