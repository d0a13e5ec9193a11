/*
 * Module component that plugs into a rack socket and bundles charge, status effect, jack,
 * durability, trading, ability and representation configs. Its query methods read the sequence
 * queue's current sequence to tell whether this module is asking for a target, could be chosen as
 * one, or is an option in a firing conflict. OnGeneration randomizes jack colors outside tutorials
 * and then notifies status effects and jacks. EstablishFromDataObject and ToDataObject move its
 * state to and from a DataObjectModule, matching jacks by ID and status effects by code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

public class Module : Basic, IRepresentable, IHasChargeConfig,
                                   IHasStatusEffects,
                                   IRackObject,
                                   IHasAbility,
                                   IInflictable,
                                   IHasDurability,
                                    ITargetable,
                                   IHasName,
                                   IHasDescription,
                                   IHasDynamicStrings,
                                   ISerializable,
                                   IHasFMODSound
{
    public ModuleConfiguration Configuration;
    public const byte DefaultPriority = 123;
    /// <summary>
    /// FormerlySerializedAs keeps prefab values saved under the old names, here and on the fields
    /// below.
    /// </summary>
    [SerializeField] [FormerlySerializedAs("settingsConfig")] private ModuleSettings _moduleSettings;
    public ModuleSettings ModuleSettings => _moduleSettings;
    [SerializeField] [FormerlySerializedAs("representationConfig")]
    protected RepresentationConfig _representationConfig;
    public RepresentationConfig RepresentationConfig => _representationConfig;
    [SerializeField] [FormerlySerializedAs("chargeConfig")] protected GravitonChargeConfig _chargeConfig;
    public GravitonChargeConfig ChargeConfig => _chargeConfig;
    [SerializeField] protected ModuleSocketPlacement _socketPlacement;
    public ModuleSocketPlacement SocketPlacement => _socketPlacement;
    [SerializeField] [FormerlySerializedAs("statusEffectConfig")]
    protected StatusEffectBucket _statusEffectBucket;

    public ModuleModificationConfig modificationConfig;
    [FormerlySerializedAs("wiringConfig")] public ModuleWiring ModuleWiring;

    public ModuleInputJackConfig inputJackConfig;
    public ModuleOutputJackConfig outputJackConfig;



    public StatusEffectBucket StatusEffectBucket => _statusEffectBucket;

    [FormerlySerializedAs("durabilityConfig")] [SerializeField] protected ModuleDurability _moduleDurability;

    public ModuleDurability ModuleDurability => _moduleDurability;
  

    /// <summary>
    /// Unity serializes this auto-property through its backing field, and only this class can
    /// replace it.
    /// </summary>
    [field: SerializeField] public ModuleInteractionConfigAbstract InteractionConfig { get; private set; }

    [SerializeField] protected InflictionConfig inflictionConfig;
    public InflictionConfig InflictionConfig => inflictionConfig;

    [SerializeField] [FormerlySerializedAs("tradingConfig")] protected ModuleTrading _moduleTrading;
    public ModuleTrading ModuleTrading => _moduleTrading;
    [SerializeField] protected ModuleCrustConfig crustConfig;
    public ModuleCrustConfig CrustConfig() => crustConfig;
    public ModuleAIConfig aiConfig;
    [FormerlySerializedAs("abilityConfig")] public ModuleAbility ModuleAbility;
    /// <summary>
    /// Reads through ModuleAbility, so that field must be set.
    /// </summary>
    public Ability Ability => ModuleAbility.Ability;
    [SerializeField] public FMODSoundConfig fmodSoundConfig;
    public FMODSoundConfig SoundConfig => fmodSoundConfig;
    [SerializeField] [FormerlySerializedAs("jackColorRandomization")]
    private JackColorRandomization JackColorRandomization;
 

    public bool HasPurpose(Purpose purpose)
    {
        // True when the configuration lists the purpose, or when any attached status effect with a
        // config lists it; effects without a config are skipped.
        return Configuration.Purposes.Contains(purpose) || StatusEffectBucket.StatusEffects.Any(x => x.StatusEffectConfig && x.StatusEffectConfig.Purposes.Contains(purpose));
    }

    public bool IsQueryingForTarget()
    {
        // All four query checks return false when the queue has no current sequence.
        if (BasicManager<SequenceQueue>.instance.CurrentSequence)
        {
            // Only an unanswered QueryTarget whose action element and action exist counts, and
            // then only if that action's rack object is this module.
            if (BasicManager<SequenceQueue>.instance.CurrentSequence is QueryTarget queryTarget && !queryTarget.HasSelected && queryTarget.ActionElement && queryTarget.ActionElement.Action)
            {
                return queryTarget.ActionElement.Action.GetRackObject() as Module == this;
            }
        }

        return false;
    }

    public bool IsPossibleTargetOfTargetQuery()
    {
        if (BasicManager<SequenceQueue>.instance.CurrentSequence)
        {
            // Auto-targeting or already answered queries return false; otherwise membership in
            // PossibleTargets decides.
            if (BasicManager<SequenceQueue>.instance.CurrentSequence is QueryTargetModule q && !q.autoTargeting && !q.HasSelected)
            {
                return q.PossibleTargets.Contains(this);
            }
        }

        return false;
    }
    public bool IsMarkedTargetOfCurrentTargetQuery()
    {
        // The first check guarantees that the current sequence is a QueryTargetModule before the
        // cast and the MarkedTarget comparison.
        return IsPossibleTargetOfTargetQuery() && (BasicManager<SequenceQueue>.instance.CurrentSequence as QueryTargetModule).MarkedTarget == this;
    }

    public bool IsOptionInNextFiringQuery()
    {
        if (BasicManager<SequenceQueue>.instance.CurrentSequence)
        {
            if (BasicManager<SequenceQueue>.instance.CurrentSequence is QueryModuleFiringConflict q && q.PossibleTargets.Contains(this))
            {
                // A listed module stays an option only until the conflict query has a selection.
                return !q.HasSelected;
            }
        }
        return false;
    }

    public bool CanBeSelectedForExecution(BasicSequence sequence)
    {
        return false;
    }

    public IHasModuleRack Owner()
    {
        // Null when the module is not placed in a rack, which also makes Combatant null.
        if (_socketPlacement.Rack != null) return _socketPlacement.Rack.Owner;

        return null;
    }

    public ICombatant Combatant => Owner() as ICombatant;
    /// <summary>
    /// Requires the module to be socketed.
    /// </summary>
    public Selectable SocketSelectable => _socketPlacement.Socket.RepresentationConfig.Selectable;
    public ModulePhysicalRepresentation ModulePhysicalRepresentation => RepresentationConfig.PhysicalRepresentation() as ModulePhysicalRepresentation;
    public override string Name()
    {
        // The localization key is built from the configuration asset's name, with the dynamic
        // strings substituted into the text.
        return ("name-" + Configuration.name).Localize(GetDynamicStrings());
    }
    public string Description()
    {
        return ("description-" + Configuration.name).Localize(GetDynamicStrings());
    }

    public UnityEvent DynamicPropertiesChanged => dynamicPropertiesChanged;
    protected UnityEvent dynamicPropertiesChanged = new();
    public virtual Dictionary<string, string> GetDynamicStrings()
    {
        // Placeholders for localized text. With a current charge of 3, $INVERSECHARGEVALUE$
        // becomes -3; with a total modification of 0.5, $SENSORVALUE$ becomes 1.5. The keys are
        // distinct, so ToDictionary never meets a duplicate.
        return new Dictionary<string, string>().Append(new KeyValuePair<string, string>("$MODIFICATIONVALUE$", modificationConfig.TotalModificationString()))
                                                .Append(new KeyValuePair<string, string>("$CHARGEVALUE$", ChargeConfig.CurrentChargeValue.ToString()))
                                                .Append(new KeyValuePair<string, string>("$MAXCHARGE$", ChargeConfig.maxCharge.ToString()))
                                                .Append(new KeyValuePair<string, string>("$INVERSECHARGEVALUE$", (ChargeConfig.CurrentChargeValue * -1).ToString()))
                                                .Append(new KeyValuePair<string, string>("$SENSORVALUE$", (1 + modificationConfig.TotalModification).ToString()))
            .ToDictionary(x => x.Key, x => x.Value);
    }

    /// <summary>
    /// Assigns jack colors by the module's randomization mode, walking input jacks before output
    /// jacks. Any other mode, unset included, leaves the colors untouched.
    /// </summary>
    public void RandomizeCurrents()
    {
        if (JackColorRandomization == JackColorRandomization.randomExclusive)
        {
            // Each pick is removed from the pool, so no two jacks get the same color. For example,
            // with two inputs and one output, all three colors are used once.
            List<JackColor> options = new List<JackColor> { JackColor.red, JackColor.green, JackColor.blue };
            foreach (Jack jack in inputJackConfig.Jacks.Concat(outputJackConfig.Jacks))
            {
                var val = options.RandomElement();
                jack.colorConfig.Color = val;
                options.Remove(val);
            }
        }
        else if (JackColorRandomization == JackColorRandomization.ofSingleRandomColor)
        {
            // One color is drawn and shared by every jack.
            var val = ExtensionMethods.RandomJackColor();
            foreach (Jack jack in inputJackConfig.Jacks.Concat(outputJackConfig.Jacks))
            {
                jack.colorConfig.Color = val;
            }
        }
        else if (JackColorRandomization == JackColorRandomization.fullyRandom)
        {
            foreach (Jack jack in inputJackConfig.Jacks.Concat(outputJackConfig.Jacks))
            {
                // Each jack draws on its own, so repeated colors are possible.
                jack.colorConfig.Color = ExtensionMethods.RandomJackColor();
            }
        }
    }

    public void OnGeneration()
    {
        // While a TutorialManager instance is valid, jack colors stay as set on the prefab.
        if(!BasicManager<TutorialManager>.IsInstanceValid)
            RandomizeCurrents();

        // Null entries in the bucket are skipped.
        foreach(StatusEffect statusEffect in StatusEffectBucket.StatusEffects.Where(x => x != null))
        {
            statusEffect.OnGeneration();
        }

        foreach (InputJack input in inputJackConfig.Jacks)
        {
            input.OnGeneration();
        }

        foreach (OutputJack output in outputJackConfig.Jacks)
        {
            output.OnGeneration();
        }
    }

    #region serialization

    public override void OnDestroy()
    {
        base.OnDestroy();
        // Wires are detached from every input and output jack before the module goes away.
        foreach(InputJack input in inputJackConfig.Jacks)
        {
            input.pluggingConfig.RemoveWire(false);
        }
        foreach (OutputJack output in outputJackConfig.Jacks)
        {
            output.pluggingConfig.RemoveWire(false);
        }

        // The physical representation's container object is destroyed along with the module, if
        // one exists.
        if(ModulePhysicalRepresentation) Destroy(ModulePhysicalRepresentation.container.gameObject);
    }

    public virtual void EstablishFromDataObject(DataObject dataObject)
    {
        // A direct cast, so a data object of a different type throws here rather than giving null.
        DataObjectModule data = (DataObjectModule)dataObject;
        // Each section is applied only when present in the data, so missing sections keep the
        // prefab's values.
        if (data.ChargeConfig != null)
        {
            _chargeConfig.EstablishFromDataObject(data.ChargeConfig);
        }

        if (data.ModificationConfig != null) modificationConfig.EstablishFromDataObject(data.ModificationConfig);

        if(data.Settings != null) ModuleSettings.EstablishFromDataObject(data.Settings);

        // A saved "unset" value does not overwrite the mode set on the prefab.
        if (data.JackColorRandomization != JackColorRandomization.unset) JackColorRandomization = data.JackColorRandomization;

        if (data.ModuleSocketConfig != null)
        {
            _socketPlacement.EstablishFromDataObject(data.ModuleSocketConfig);
        }

        if (data.InputJacks != null)
        {
            foreach (DataObjectJack jackData in data.InputJacks)
            {
                // Saved jacks are matched by ID to the prefab's jacks. Every saved ID needs a
                // match, since Find returns null otherwise.
                inputJackConfig.inputs.Find(x => x.ID == jackData.id).EstablishFromDataObject(jackData);
            }
        }

        if (data.OutputJacks != null)
        {
            foreach (DataObjectJack jackData in data.OutputJacks)
            {
                outputJackConfig.outputs.Find(x => x.ID == jackData.id).EstablishFromDataObject(jackData);
            }
        }

        if (data.ModuleDurability != null)
        {
            ModuleDurability.EstablishFromDataObject(data.ModuleDurability);
        }

        // Trading state is also applied only when the module has a trading component.
        if (data.TradingConfig != null && ModuleTrading) ModuleTrading.EstablishFromDataObject(data.TradingConfig);

        if (data.StatusEffects != null)
        {
            foreach (DataObjectStatusEffect statusEffectData in data.StatusEffects)
            {
                // Unknown codes are logged and skipped, and the rest of the list still loads.
                if (BasicManager<StatusEffectsFactory>.instance.GetStatusEffectPrefab(statusEffectData.code) == null) { Debug.LogError("Status effect prefab not found: " + statusEffectData.code); continue; }
                    // A non-stackable effect already on the module, for example one from the
                    // prefab, takes the saved state instead of being attached a second time.
                    if (!BasicManager<StatusEffectsFactory>.instance.GetStatusEffectPrefab(statusEffectData.code).StatusEffectConfig.CanBeStacked && StatusEffectBucket.HasStatusEffect(statusEffectData.code))
                    {
                        StatusEffectBucket.GetStatusEffect(statusEffectData.code).EstablishFromDataObject(statusEffectData);
                        continue;
                    }


                    StatusEffect instantiatedStatusEffect = BasicManager<StatusEffectsFactory>.instance.InstantiateStatusEffect(statusEffectData);
                    StatusEffectBucket.AttachStatusEffect(instantiatedStatusEffect, false);

            }
        }
    }



    public virtual DataObject ToDataObject()
    {
        // Shortcut that fills a fresh DataObjectModule, so the jack and status effect lists start
        // empty.
        return ToDataObject(new DataObjectModule());
    }

    public virtual DataObject ToDataObject(DataObject dataObject)
    {
        // Jacks and status effects are appended to the given object's lists, so a reused object
        // would collect duplicates.
        DataObjectModule data = dataObject as DataObjectModule;
        data.fileName = Configuration.name;
        // Settings are written only when present, while trading, modification, socket placement
        // and durability are always written.
        if (ModuleSettings != null) data.Settings = ModuleSettings.ToDataObject(new DataObjectModuleSettings()) as DataObjectModuleSettings;

        data.TradingConfig = ModuleTrading.ToDataObject(new DataObjectModuleTrading()) as DataObjectModuleTrading;

        if (ChargeConfig != null)
        {
            data.ChargeConfig = ChargeConfig.ToDataObject(new DataObjectGravitonChargeConfig()) as DataObjectGravitonChargeConfig;
        }

        // The mode is saved as is; on load, a saved unset value leaves the prefab's mode in place.
        data.JackColorRandomization = JackColorRandomization;

        foreach (InputJack input in inputJackConfig.inputs)
        {
            data.InputJacks.Add(input.ToDataObject(new DataObjectJack()) as DataObjectJack);
        }

        foreach (OutputJack output in outputJackConfig.outputs)
        {
            data.OutputJacks.Add(output.ToDataObject(new DataObjectJack()) as DataObjectJack);
        }

        data.ModificationConfig = modificationConfig.ToDataObject(new DataObjectModificationConfig()) as DataObjectModificationConfig;

        data.ModuleSocketConfig = _socketPlacement.ToDataObject(new DataObjectModuleSocketPlacement()) as DataObjectModuleSocketPlacement;

        data.ModuleDurability = ModuleDurability.ToDataObject(new DataObjectModuleDurability()) as DataObjectModuleDurability;

        // Stackable effects that are part of the prefab are left out, since the prefab brings them
        // back on load; other prefab effects are saved so load can match them against the saved state.
        foreach (StatusEffect statusEffect in StatusEffectBucket.StatusEffects.Where(x => !x.IsPartOfPrefab || (x.StatusEffectConfig && !x.StatusEffectConfig.CanBeStacked)))
        {
            data.StatusEffects.Add(statusEffect.ToDataObject(new DataObjectStatusEffect()) as DataObjectStatusEffect);
        }

        return data;
    }
    #endregion serialization
}

/// <summary>
/// Subclass declaring no members of its own; it behaves exactly like Module and differs only by
/// type.
/// </summary>
public class ModuleBattery : Module
{
}

/// <summary>
/// Like ModuleBattery, it adds no members beyond Module.
/// </summary>
public class ModuleCollector : Module
{
}
