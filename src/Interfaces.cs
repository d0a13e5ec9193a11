/*
 * Declares the contracts that battle and UI objects implement: combatant identity, ability, boon
 * and charge holders, HP, power, durability and status holders, representations, targeting,
 * sequence sources and serialization. Many repeat a read-write Code property or a Name method, so
 * one object can satisfy several of them with the same members. Sequence and instruction
 * parameters default to null on several methods, so callers may omit them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public interface CombatantConfiguration
{
    string Name { get; }
    Sprite SpritePortrait { get; }
    Sprite SpritePortraitPowered { get; }
    RuntimeAnimatorController TurnGraphicsOverrideAnimator { get; }
    int CombatantSpecificPhasingMinimum { get; }
    int CombatantSpecificPhasingMaximum { get; }
}

/// <summary>
/// A charge source with two views: ProjectedCharge returns an int and GetCharge returns a Charge
/// object for a referral mode. ValueObject implements both by returning its stored value, ignoring
/// the instruction and the mode.
/// </summary>
public interface IChargeReference
{
    int ProjectedCharge(AbilityInstruction instruction = null, BasicSequence sequence = null);
    Charge GetCharge(ChargeReferralMode mode, BasicSequence sequence = null);
}

public interface IClickable
{
    void Click();
}

/// <summary>
/// Combatant identity, with a settable UniqueCombatantIdentifier, plus access to its configuration,
/// representation, AI config, turn system and ability bucket.
/// </summary>
public interface ICombatant
{
    int UniqueCombatantIdentifier { get; set; }
    CombatantConfiguration CombatantConfiguration { get; }
    RepresentationConfig RepresentationConfig { get; }
    CombatantAIConfig AIConfig();
    CombatantTurnSystem TurnSystem { get; }
    CombatantAbilityBucket AbilityBucket();
    string Name();
}

public interface IHasAbility
{
    string Name();
    string Code { get; set; }
    bool CanBeSelectedForExecution(BasicSequence sequence);
    Ability Ability { get; }
    ICombatant Combatant { get; }
}

public interface IHasAnimator
{
    Animator Animator { get; }
    void ExchangeValuesWithAnimator();
}

public interface IHasBoon
{
    string Code { get; set; }
    Boon Boon { get; set; }
}

public interface IHasChargeConfig
{
    string Code { get; set; }
    GravitonChargeConfig ChargeConfig { get; }
    InflictionConfig InflictionConfig { get; }
}

public interface IHasConditions
{
    ConditionConfig ConditionConfig { get; }
}

public interface IHasDescription
{
    string Description();
}

public interface IHasDurability
{
    string Code { get; set; }
    ModuleDurability ModuleDurability { get; }
}

public interface IHasDuration
{
    DurationConfig DurationConfig { get; }
}

/// <summary>
/// Objects with changing text supply their values as a string-to-string dictionary and expose
/// DynamicPropertiesChanged as the event tied to those values.
/// </summary>
public interface IHasDynamicStrings
{
    Dictionary<string, string> GetDynamicStrings();
    UnityEvent DynamicPropertiesChanged { get; }
}

public interface IHasFMODSound
{
    FMODSoundConfig SoundConfig { get; }
}

public interface IHasHPConfig
{
    string Code { get; set; }
    HPConfig HPConfig { get; }
    InflictionConfig InflictionConfig { get; }
}

public interface IHasLog
{
    SequenceLog Log { get; }
    void LogLine(string newLine, LogType logType = LogType.status);
}

public interface IHasModuleRack
{
    string Code { get; set; }
    ModuleRack ModuleRack { get; }
}

public interface IHasName
{
    string Name();
}

public interface IHasOwner
{
    ICombatant Owner { get; }
}

public interface IHasPowerConfig
{
    PowerConfig PowerConfig { get; }
}

public interface IHasShortName
{
    string ShortName();
}

public interface IHasSquad
{
    Squad Squad { get; set; }
    bool IsEnemy();
    bool IsEnemy(IHasSquad opponent);
}

public interface IHasStatusEffects
{
    RepresentationConfig RepresentationConfig { get; }
    StatusEffectBucket StatusEffectBucket { get; }
    string Name();
}

public interface IHasValue
{
    ValuePair ValueRange();
}

public interface IInflictable
{
    string Code { get; set; }
    InflictionConfig InflictionConfig { get; }
}

/// <summary>
/// An object reference resolved either as a projection for a given ability instruction or as the
/// reference within a sequence; GetTargets returns a list of Basic targets.
/// </summary>
public interface IObjectReference
{
    Basic GetProjectedReference(AbilityInstruction instruction, BasicSequence sequence = null);
    Basic GetReference(BasicSequence sequence = null);
    List<Basic> GetTargets(BasicSequence sequence = null);
}

public interface IRackObject
{
    string Code { get; set; }
    ICombatant Combatant { get; }
    string Name();
}

public interface IRepresentable
{
    string Code { get; set; }
    RepresentationConfig RepresentationConfig { get; }
}

public interface IRepresentation
{
    RepresentationConfig RepresentationConfig { get; }
    IRepresentable RepresentedObject { get; }
    void RemoveFromRepresentations();
}

public interface ISelectable
{
    bool IsSelected { get; set; }
}

/// <summary>
/// A sequence source: InstantiateSequence returns a sequence, and QueueSubSequence takes a sequence
/// and an optional injected object and returns a sequence.
/// </summary>
public interface ISequenceSource
{
    string Code { get; set; }
    BasicSequence InstantiateSequence();
    BasicSequence QueueSubSequence(BasicSequence sequence, Basic injectedObject = null);
}

/// <summary>
/// Two-way conversion with data objects: EstablishFromDataObject reads state from one, and
/// ToDataObject fills the passed object and returns it, as ValueObject does with DataObjectValue.
/// </summary>
public interface ISerializable
{
    void EstablishFromDataObject(DataObject dataObject);
    DataObject ToDataObject(DataObject dataObject);
}

public interface ISubordinateUI
{
    IRepresentation SuperordinateRepresentation { get; }
    IRepresentable RepresentedObject { get; }
}

public interface ITargetable
{
    string Code { get; set; }
    bool IsPossibleTargetOfTargetQuery();
    bool IsMarkedTargetOfCurrentTargetQuery();
}

/// <summary>
/// A value source evaluated within a sequence; ValueReferenceTotalModification returns a new
/// ValueObject placed under that sequence.
/// </summary>
public interface IValueReference
{
    ValueObject GetValue(BasicSequence sequence);
}
