/*
 * A component for one status effect attached to a Basic object that implements IHasStatusEffects.
 * Its name, short name and description come from a StatusEffectConfig asset through localization
 * keys. Setting the holder raises AttachmentChanged, which subclasses can subscribe to. On
 * destruction it removes itself from the holder's StatusEffectBucket and destroys its
 * representations. ToDataObject and EstablishFromDataObject save and restore the config code, the
 * prefab flag and, for effects that are not permanent, the duration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;

public class StatusEffect : Basic, IRepresentable, IHasDuration, ISerializable, IHasName, IHasShortName, IHasDescription, IHasFMODSound, IActionSource
{
  [FormerlySerializedAs("animationCommandsOnAttachment")] public List<AnimationCommand> AnimationCommandsOnAttachment = new List<AnimationCommand>();
  public StatusEffectConfig StatusEffectConfig;
  public List<PriorityScriptStatusEffect> PriorityScripts = new List<PriorityScriptStatusEffect>();

  public RepresentationConfig RepresentationConfig => representationConfig;
  [SerializeField] protected RepresentationConfig representationConfig;

  /// <summary>
  /// The holder is serialized as a Basic, so the interface-typed AttachedTo property has to convert
  /// in both directions.
  /// </summary>
  [FormerlySerializedAs("attachedTo")] [SerializeField] protected Basic _attachedTo;
  public IHasStatusEffects AttachedTo
  {
    // The `as` cast returns null when the stored Basic does not implement IHasStatusEffects.
    get => _attachedTo as IHasStatusEffects;
    set
    {
      // A value that is not a Basic is stored as null. The event below fires on every assignment,
      // even when the holder is unchanged.
      _attachedTo = value as Basic;
      AttachmentChanged?.Invoke();
    }
  }
  public event System.Action AttachmentChanged;

  [SerializeField, FormerlySerializedAs("durationConfig")] private DurationConfig _durationConfig;
  public DurationConfig DurationConfig => _durationConfig;

  [SerializeField, FormerlySerializedAs("fMODSoundConfig")] private FMODSoundConfig _fMODSoundConfig;
  public FMODSoundConfig SoundConfig => _fMODSoundConfig;

  [SerializeField, FormerlySerializedAs("actionBucket")] private ActionBucket _actionBucket;
  public ActionBucket ActionBucket => _actionBucket;

  [FormerlySerializedAs("isPartOfPrefab")] public bool IsPartOfPrefab;

  public override string Name()
  {
    // Unity's implicit bool on the config is false when the asset is unassigned or destroyed, and
    // in that case the method returns an empty string.
    return StatusEffectConfig ? StatusEffectConfig.LocalizationStringName.Localize() : "";
  }

  public string ShortName()
  {
    // The key is built from the asset name: a config asset named "Burn" gives the key
    // "shortname-Burn".
    return StatusEffectConfig ? $"shortname-{StatusEffectConfig.name}".Localize() : "";
  }

  public string Description()
  {
    return StatusEffectConfig ? StatusEffectConfig.LocalizationStringDescription.Localize() : "";
  }

  public override void Start()
  {
    base.Start();

    if (!StatusEffectConfig)
    {
      Debug.LogError(name + " has no statusEffectConfig", this);
    }
  }

  public virtual void OnGeneration()
  {

  }

  public void SendRemovalMessage()
  {
    // The message is sent only when the config allows it and the holder can show world messages,
    // that is, when it is IRepresentable.
    if (StatusEffectConfig.DoNotSendMessageOnRemoval != true)
    {
      if (AttachedTo is IRepresentable r)
      {
        // A one-entry dictionary maps the "$STATUS$" token to the effect's localized name and is
        // passed with the message key.
        r.RepresentationConfig.CreateWorldMessage("worldmessage-losesstatuseffect", MessageType.status, new Dictionary<string, string>().Append(new KeyValuePair<string, string>("$STATUS$", StatusEffectConfig.LocalizationStringName.Localize())).ToDictionary(x => x.Key, x => x.Value));
      }
    }
  }

  public override void OnDestroy()
  {
    // The null-conditional skips bucket removal when the effect has no holder, or when its holder
    // is not IHasStatusEffects.
    AttachedTo?.StatusEffectBucket.RemoveStatusEffectInstance(this, false);
    RepresentationConfig.DestroyRepresentations();
    base.OnDestroy();
  }

  public virtual void EstablishFromDataObject(DataObject dataObject)
  {
    var dataObjectStatusEffect = dataObject as DataObjectStatusEffect;

    // The duration is restored only when the saved data has one, and ToDataObject writes one only
    // for non-forever effects. Otherwise the duration configured on the prefab stays in place.
    if (dataObjectStatusEffect.durationConfig != null)
    {
      DurationConfig.EstablishFromDataObject(dataObjectStatusEffect.durationConfig);
    }

    IsPartOfPrefab = dataObjectStatusEffect.isPartOfPrefab;
  }

  public virtual DataObject ToDataObject(DataObject dataObject)
  {
    var dataObjectStatusEffect = dataObject as DataObjectStatusEffect;

    dataObjectStatusEffect.code = StatusEffectConfig.name;
    dataObjectStatusEffect.isPartOfPrefab = IsPartOfPrefab;
    // Forever effects save no duration, so on load they keep their prefab duration.
    if (DurationConfig.forever == false)
    {
      dataObjectStatusEffect.durationConfig = DurationConfig.ToDataObject(new DataObjectDurationConfig()) as DataObjectDurationConfig;
    }

    return dataObjectStatusEffect;
  }
}
