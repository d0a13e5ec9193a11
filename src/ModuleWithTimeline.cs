/*
 * Module that also acts as a combatant. It keeps its own turn system, exhaustion config and
 * ability bucket, and exposes them through the interface methods.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class ModuleWithTimeline : Module, ICombatant, IHasShortName
{
    [SerializeField]
    protected int _uniqueCombatantIdentifier = 0;
    [SerializeField]
    [FormerlySerializedAs("turnConfig")]
    protected CombatantTurnSystem _turnSystem;

    public ExhaustionConfig exhaustionConfig;
    public CombatantAbilityBucket abilityBucket;

    public int UniqueCombatantIdentifier { get => _uniqueCombatantIdentifier; set => _uniqueCombatantIdentifier = value; }
    /// <summary>
    /// Null when the configuration asset is not a CombatantConfiguration, because the cast uses as.
    /// </summary>
    public virtual CombatantConfiguration CombatantConfiguration => Configuration as CombatantConfiguration;

    public CombatantTurnSystem TurnSystem { get => _turnSystem; }

    public CombatantAIConfig AIConfig()
    {
        // Callers must cope with this module having no AI config.
        return null;
    }

    public ExhaustionConfig BasicExhaustion()
    {
        return exhaustionConfig;
    }

    public CombatantAbilityBucket AbilityBucket()
    {
        return abilityBucket;
    }

    public string ShortName()
    {
        // An asset named x gives the localization key shortname-x.
        return ("shortname-" + Configuration.name).Localize();
    }
}
