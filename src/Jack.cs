/*
 * Base behaviour for a module's jacks. It holds the configs for representation, charge, status
 * effects, infliction, colour, lock and plugging, and reads its Module through jackConfig. Click
 * routes pointer input into the shared wiring controller, which either starts an operation with
 * this jack, completes one with it as the second jack, or cancels it on right click. Name and
 * Description localize codes with a colour placeholder taken from the effective colour.
 * ToDataObject and EstablishFromDataObject save and restore the id, the stored colour and the
 * status effects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Combat.Graviton;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Serialization;

public abstract class Jack : Basic, IRepresentable, IInflictable, IHasChargeConfig, IHasStatusEffects, IHasFMODSound, ITargetable, IHasName, IHasDescription, IHasDynamicStrings, ISerializable
{
    [SerializeField, FormerlySerializedAs("representationConfig")] protected RepresentationConfig _representationConfig;
    [SerializeField, FormerlySerializedAs("chargeConfig")] protected GravitonChargeConfig _chargeConfig;
    [SerializeField, FormerlySerializedAs("statusEffectConfig")] protected StatusEffectBucket _statusEffectConfig;
    [SerializeField, FormerlySerializedAs("inflictionConfig")] protected InflictionConfig _inflictionConfig;
    
    public ModuleJackConfig jackConfig;
    public JackColorConfig colorConfig;
    public JackLockConfig lockConfig;
    [SerializeField] protected FMODSoundConfig fMODSoundConfig;
    public JackPluggingConfig pluggingConfig;
    public RepresentationConfig RepresentationConfig => _representationConfig;
    public GravitonChargeConfig ChargeConfig => _chargeConfig;
    public StatusEffectBucket StatusEffectBucket => _statusEffectConfig;
    public InflictionConfig InflictionConfig => _inflictionConfig;
    public FMODSoundConfig SoundConfig => fMODSoundConfig;
    public Module Module => jackConfig.Module;
    public ModuleRack ModuleRack => Module.SocketPlacement.Rack;
    public ModuleWiringController ModuleWiringController => ModularScreen.instance.wiringController;

    /// <summary>
    /// This is null when the physical representation is not a JackUI, because of the as cast.
    /// </summary>
    public JackUI JackUI => RepresentationConfig.PhysicalRepresentation() as JackUI;

    /// <summary>
    /// The base answers false; InputJack overrides this and IsJackTypeMismatch to check against the
    /// current wiring operation.
    /// </summary>
    public virtual bool ColorMismatch()
    {
        return false;
    }

    protected virtual bool IsJackTypeMismatch(WiringOperation wiringOperation)
    {
        return false;
    }

    public override string Name() => ("name-" + Code).Localize(GetDynamicStrings());

    public virtual string Description() => ("description-" + Code).Localize(GetDynamicStrings());

    /// <summary>
    /// This yields a single entry, $JACKCOLOR$, mapped to the localized "ui-" key for the effective
    /// Color, so an active colour mutation shows in names and descriptions.
    /// </summary>
    public virtual Dictionary<string, string> GetDynamicStrings() => new Dictionary<string, string>().Append(new KeyValuePair<string, string>("$JACKCOLOR$", ("ui-" + ExtensionMethods.CurrentColorString(colorConfig.Color)).Localize())).ToDictionary(_ => _.Key, _ => _.Value);

    public UnityEvent DynamicPropertiesChanged => dynamicPropertiesChanged;

    protected UnityEvent dynamicPropertiesChanged = new UnityEvent();

    /// <summary>
    /// This is true only when the current sequence is a QueryTarget that has not selected yet, has
    /// no TargetQuerySource or is not auto-targeting, and lists this jack among PossibleTargets;
    /// every other case returns false.
    /// </summary>
    public virtual bool IsPossibleTargetOfTargetQuery()
    {
        if (BasicManager<SequenceQueue>.instance.CurrentSequence)
        {
            if (BasicManager<SequenceQueue>.instance.CurrentSequence is QueryTarget queryTarget && !queryTarget.HasSelected)
            {
                if (!queryTarget.TargetQuerySource || !queryTarget.autoTargeting)
                {
                    return queryTarget.PossibleTargets.Contains(this);
                }
            }
        }

        return false;
    }

    public virtual bool IsMarkedTargetOfCurrentTargetQuery()
    {
        // The QueryTarget casts are reached only after IsPossibleTargetOfTargetQuery returned
        // true, which already required the current sequence to be a QueryTarget.
        return IsPossibleTargetOfTargetQuery() && (BasicManager<SequenceQueue>.instance.CurrentSequence as QueryTarget).MarkedTarget == this && !(BasicManager<SequenceQueue>.instance.CurrentSequence as QueryTarget).HasSelected;
    }

    public virtual void OnGeneration()
    {
        // Generation is forwarded to each status effect already in the bucket.
        foreach (StatusEffect statusEffect in _statusEffectConfig.StatusEffects)
        {
            statusEffect.OnGeneration();
        }
    }

    public void Click(PointerEventData eventData)
    {
        // An operation in progress is completed or cancelled here; with none, this jack becomes
        // the candidate first jack.
        if (ModuleWiringController.CurrentWiringOperation != null)
        {
            if (eventData.button == PointerEventData.InputButton.Right)
            {
                ModuleWiringController.CancelCurrentWiringOperation();
            }
            else
            {
                // SecondJack must be set before TryExecute so the attempt uses this jack as the
                // other end.
                ModuleWiringController.CurrentWiringOperation.SecondJack = this;
                ModuleWiringController.CurrentWiringOperation.TryExecute();
            }
        }
        else
        {
            ModuleWiringController.TryBeginWiringOperation(this, eventData);
        }
    }
    
    public void ThrowError(string errorCode, float duration = 1.0f)
    {
        // With no sound config, only the world message is shown.
        SoundConfig?.Play("error");
        
        RepresentationConfig.CreateWorldMessage(errorCode, MessageType.error, new Dictionary<string, string>(), duration);
    }

    public void EstablishFromDataObject(DataObject dataObject)
    {
        // The caller must pass a DataObjectJack; any other type becomes null here and the next
        // line dereferences it.
        var dataObjectJack = dataObject as DataObjectJack;

        if (dataObjectJack.statusEffects != null)
        {
            foreach(DataObjectStatusEffect statusData in dataObjectJack.statusEffects)
            {
                StatusEffect statusEffect = null;

                // Effects flagged isPartOfPrefab are skipped. An effect whose code is already in
                // the bucket is updated in place, and any other effect is built by the factory;
                // both are then attached with false.
                if(!statusData.isPartOfPrefab)
                {
                    if (StatusEffectBucket.StatusEffects.Any(x => x.Code == statusData.code))
                    {
                        statusEffect = StatusEffectBucket.GetStatusEffect(statusData.code);
                        statusEffect.EstablishFromDataObject(statusData);
                    }
                    else
                    {
                        statusEffect = BasicManager<StatusEffectsFactory>.instance.InstantiateStatusEffect(statusData);
                    }

                    StatusEffectBucket.AttachStatusEffect(statusEffect, false);
                }
            }
        }

        // A run with at least one squad character lets colour names resolve against per-character
        // settings; otherwise the string is parsed directly.
        if(BasicManager<RunManager>.instance.currentRun && BasicManager<RunManager>.instance.currentRun.playerSquad.Characters().Count > 0)
        {
            colorConfig.EstablishColorFromData(dataObjectJack.Color, Module.Combatant);
        }
        else
        {
            colorConfig.Color = ExtensionMethods.CurrentFromString(dataObjectJack.Color);
        }
    }
    
    public DataObject ToDataObject(DataObject dataObject)
    {
        var dataObjectJack = dataObject as DataObjectJack;
        dataObjectJack.id = ID;
        // The stored colour is saved, not a temporary mutation's or a viral partner's colour.
        dataObjectJack.Color = colorConfig.ColorRaw.ToString();

        // Each effect is serialized and appended, so the passed object's statusEffects list must
        // already exist.
        foreach(StatusEffect statusEffect in StatusEffectBucket.StatusEffects)
        {
            dataObjectJack.statusEffects.Add(statusEffect.ToDataObject(new DataObjectStatusEffect()) as DataObjectStatusEffect);
        }

        return dataObjectJack;
    }
}
