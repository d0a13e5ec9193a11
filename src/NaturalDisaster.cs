/*
 * Represents a natural disaster as a battle combatant. It exposes its serialized configuration,
 * representation, turn system and ability bucket to combatant code, and returns no AI
 * configuration. Its name, short name and description are localized from keys built on its
 * configuration asset's name. Clicking it, with or without event data, asks the modular screen to
 * focus it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Serialization;

public class NaturalDisaster : Basic, IRepresentable, ICombatant, IClickable, IHasName, IHasShortName, IHasDescription, IHasDynamicStrings
{
    /// <summary>
    /// Not serialized, since the field is protected and has no SerializeField, so the identifier
    /// lives only at runtime and is set through the property.
    /// </summary>
    protected int _uniqueCombatantIdentifier = default;
    public int UniqueCombatantIdentifier { get => _uniqueCombatantIdentifier; set => _uniqueCombatantIdentifier = value; }
    [SerializeField] protected EntityConfiguration _configuration = default;
    /// <summary>
    /// Each cast yields null when _configuration is not of that type, so these two views can
    /// differ.
    /// </summary>
    public virtual CombatantConfiguration CombatantConfiguration
    {
        get
        {
            return _configuration as CombatantConfiguration;
        }
    }
    public NaturalDisasterConfiguration NaturalDisasterConfiguration
    {
        get
        {
            return _configuration as NaturalDisasterConfiguration;
        }
    }
    [SerializeField] protected RepresentationConfig representationConfig = null;
    public RepresentationConfig RepresentationConfig => representationConfig;
    [SerializeField, FormerlySerializedAs("turnConfig")] protected CombatantTurnSystem _turnSystem = null;
    public CombatantTurnSystem TurnSystem => _turnSystem;
    /// <summary>
    /// Always null; callers receive no AI configuration for a disaster.
    /// </summary>
    public CombatantAIConfig AIConfig() => null;

    [SerializeField] protected CombatantAbilityBucket skillConfig = default;
    public CombatantAbilityBucket AbilityBucket() => skillConfig;
    
    /// <summary>
    /// For a configuration asset named X, the key is "name-X". A null or mismatched configuration
    /// makes this throw.
    /// </summary>
    public override string Name() => $"name-{NaturalDisasterConfiguration.name}".Localize();
    public string ShortName() => $"shortname-{NaturalDisasterConfiguration.name}".Localize();
    public string Description() => $"description-{NaturalDisasterConfiguration.name}".Localize();

    /// <summary>
    /// Empty here; subclasses override it to supply their own entries.
    /// </summary>
    public virtual Dictionary<string, string> GetDynamicStrings()
    {
        return new Dictionary<string, string>
        {
        };
    }

    protected UnityEvent dynamicPropertiesChanged = new UnityEvent();
    public UnityEvent DynamicPropertiesChanged => dynamicPropertiesChanged;
    
    public void Click()
    {
        ModularScreen.instance.focusConfig.Focus(this, true);
    }

    /// <summary>
    /// The event data is ignored; this behaves exactly like the parameterless Click.
    /// </summary>
    public void Click(BaseEventData eventData)
    {
        ModularScreen.instance.focusConfig.Focus(this, true);
    }
}
