/*
 * Base for skills held in a combatant's ability bucket, providing localized naming, a tooltip on
 * click and a serialization hook. AddToAbilityBucket registers a skill by linking it both ways and
 * reparenting it under the bucket. Combatant and Owner are read through that bucket, so the bucket
 * must be set before either is used. Name and description use the configuration's localization
 * code when a configuration exists, and otherwise fall back to the skill's Code.
 */
using System;
using System.Collections.Generic;
using FMODUnity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

public class Skill : Basic, IRepresentable, IRackObject, IHasOwner, IClickable, IHasName, IHasDescription, IHasDynamicStrings, ISerializable
{
    [SerializeField]
    [FormerlySerializedAs("representationConfig")]
    protected RepresentationConfig _representationConfig;
    public SkillConfiguration SkillConfiguration;
    public CombatantAbilityBucket abilityBucket;
    private UnityEvent _dynamicPropertiesChanged = new UnityEvent();

    public RepresentationConfig RepresentationConfig => this._representationConfig;

    /// <summary>
    /// A skill without a configuration is treated as passive.
    /// </summary>
    public SkillType SkillType => (UnityEngine.Object)this.SkillConfiguration != (UnityEngine.Object)null ? this.SkillConfiguration.SkillType : SkillType.passive;

    public ICombatant Combatant => this.abilityBucket.Combatant;

    public ICombatant Owner => this.Combatant;

    public override void Start()
    {
        base.Start();
        this.name = "Skill: " + this.Code;
    }

    public void AddToAbilityBucket(CombatantAbilityBucket abilityBucket)
    {
        this.abilityBucket = abilityBucket;
        abilityBucket.skills.Add(this);
        this.transform.SetParent(((Component)abilityBucket).transform);
    }

    public override string Name()
    {
        // The key is "name-" plus the code, and the dynamic strings let subclasses fill
        // placeholders in the localized text.
        return ((UnityEngine.Object)this.SkillConfiguration != (UnityEngine.Object)null ? "name-" + this.SkillConfiguration.LocalizationCode : "name-" + this.Code).Localize(this.GetDynamicStrings());
    }

    public string Description()
    {
        return ((UnityEngine.Object)this.SkillConfiguration != (UnityEngine.Object)null ? "description-" + this.SkillConfiguration.LocalizationCode : "description-" + this.Code).Localize(this.GetDynamicStrings());
    }

    public virtual Dictionary<string, string> GetDynamicStrings() => new Dictionary<string, string>();

    public UnityEvent DynamicPropertiesChanged => this._dynamicPropertiesChanged;

    public virtual void Click() => this.RepresentationConfig.RepresentationTooltip().HardShow();

    public override void OnDestroy()
    {
        base.OnDestroy();
        // Unregisters the skill so the bucket's list keeps no destroyed entries; the null check
        // covers skills never added to a bucket.
        this.abilityBucket?.skills.Remove(this);
    }

    public virtual void EstablishFromDataObject(DataObject dataObject)
    {
    }

    /// <summary>
    /// Produces a fresh DataObjectSkill, which the one-argument overload returns unchanged.
    /// </summary>
    public virtual DataObject ToDataObject() => this.ToDataObject((DataObject)new DataObjectSkill());

    public DataObject ToDataObject(DataObject dataObject) => dataObject;
}
