/*
 * A combatant character that bundles its configuration, representation, charge, HP, infliction,
 * status effects, turn system, AI and ability parts. It decides whether the queue's current target
 * query may pick it, and routes clicks either into that query or to focus on the modular screen.
 * It builds its localized names from the character configuration's localization string. It also
 * round-trips its state through DataObjectCharacter: saving writes the code, turn system, charge,
 * HP and each status effect. Loading restores those parts, updating status effects whose codes
 * match and attaching new ones for the rest.
 */
using System.Linq;
using FMODUnity;
using KoboldKit;
using UnityEngine;
using UnityEngine.Internal;
using UnityEngine.Serialization;

public class Character : Basic, IRepresentable, ICombatant, IHasSquad, IHasChargeConfig, IHasHPConfig, IInflictable, IHasStatusEffects, ITargetable, IClickable, IHasName, IHasShortName, IHasDescription, ISerializable
{
    protected int uniqueIdentifier;
    public int UniqueCombatantIdentifier { get => uniqueIdentifier; set => uniqueIdentifier = value; }
    
    [SerializeField] protected EntityConfiguration _configuration;
    /// <summary>
    /// Both views cast the same field with as, so either one is null when the configuration is not
    /// of that type.
    /// </summary>
    public virtual CombatantConfiguration CombatantConfiguration => _configuration as CombatantConfiguration;
    public virtual CharacterConfiguration CharacterConfiguration => _configuration as CharacterConfiguration;

    [SerializeField] protected RepresentationConfig representationConfig;
    public RepresentationConfig RepresentationConfig => representationConfig;

    [SerializeField] protected GravitonChargeConfig chargeConfig;
    public GravitonChargeConfig ChargeConfig => chargeConfig;

    [SerializeField] protected HPConfig hpConfig;
    public HPConfig HPConfig => hpConfig;

    [SerializeField] [FormerlySerializedAs("squad")] protected Squad _squad;
    public Squad Squad
    {
        get => _squad;
        set => _squad = value;
    }

    /// <summary>
    /// False when no run is active; otherwise any character outside the run's player squad counts
    /// as an enemy.
    /// </summary>
    public bool IsEnemy() => RunManager.instance.currentRun &&
                             Squad != RunManager.instance.currentRun.playerSquad;

    public bool IsEnemy(IHasSquad opponent) => Squad != opponent.Squad;

    [SerializeField] protected InflictionConfig inflictionConfig;
    public InflictionConfig InflictionConfig => inflictionConfig;

    [SerializeField] [FormerlySerializedAs("statusEffectsConfig")] protected StatusEffectBucket _statusEffectBucket;
    public StatusEffectBucket StatusEffectBucket => _statusEffectBucket;
    
    [SerializeField] [FormerlySerializedAs("turnConfig")]
    private CombatantTurnSystem _turnSystem;
    public CombatantTurnSystem TurnSystem => _turnSystem;
    
    public CombatantAIConfig aiConfig;
    public CombatantAIConfig AIConfig() => aiConfig;

    public CombatantAbilityBucket abilityConfig;
    public CombatantAbilityBucket AbilityBucket() => abilityConfig;
    
    /// <summary>
    /// True only when four things hold: the current sequence is a target query that has not
    /// selected yet, this character is targetable, the query has no source or is not
    /// auto-targeting, and the query's possible targets contain this character.
    /// </summary>
    public virtual bool IsPossibleTargetOfTargetQuery()
    {
        if (SequenceQueue.instance.CurrentSequence)
        {
            if (SequenceQueue.instance.CurrentSequence is QueryTarget query)
            {
                if (!InflictionConfig.CannotBeTargeted && !query.HasSelected)
                {
                    if (!query.TargetQuerySource || !query.autoTargeting)
                    {
                        return query.PossibleTargets.Contains(this);
                    }

                }
            }
        }

        return false;
    }

    /// <summary>
    /// Adds to the possible-target test the requirement that the query's marked target is this
    /// character.
    /// </summary>
    public virtual bool IsMarkedTargetOfCurrentTargetQuery()
    {
        if (IsPossibleTargetOfTargetQuery())
        {
            if (SequenceQueue.instance.CurrentSequence is QueryTarget query)
            {
                if (!query.HasSelected)
                {
                    return query.MarkedTarget == this;
                }
            }
        }

        return false;
    }

    public override string Name() => ExtensionMethods.Localize($"name-{CharacterConfiguration.LocalizationString}");
    
    public string ShortName() => ExtensionMethods.Localize($"shortname-{CharacterConfiguration.LocalizationString}");

    public string Description() => ExtensionMethods.Localize($"description-{CharacterConfiguration.LocalizationString}");

    public void Click() => Click(null);

    public virtual void Click(UnityEngine.EventSystems.BaseEventData eventData)
    {
        if (TutorialManager.IsInstanceValid)
        {
            if (TutorialManager.instance.IsTutorialWindowOpen())
            {
                return;
            }
        }
        
        // A query with no source, or whose source's combatant is not an enemy of the run's player
        // squad, takes this click as its target; otherwise the click focuses this character.
        if (IsPossibleTargetOfTargetQuery() && (!(SequenceQueue.instance.CurrentSequence as QueryTarget).TargetQuerySource || !((SequenceQueue.instance.CurrentSequence as QueryTarget).TargetQuerySource.Action.Combatant as IHasSquad).IsEnemy()))
        {
            (SequenceQueue.instance.CurrentSequence as QueryTargetCombatant).TargetedCombatant = this;
        }
        else
        {
            ModularScreen.instance.focusConfig.Focus(this as ICombatant, true);
        }
    }

    public override void OnDestroy()
    {
        // Detaches from its squad before base cleanup so the squad keeps no reference to a
        // destroyed character.
        if (Squad != null)
        { 
            Squad.RemoveCharacter(this);
        }
        base.OnDestroy();
    }

    public virtual void EstablishFromDataObject(DataObject dataObject)
    {
        DataObjectCharacter dataObjectCharacter = dataObject as DataObjectCharacter;
        Code = dataObjectCharacter.code;
        
        // Each part is restored only when the data contains it; otherwise that part keeps its
        // current state.
        if (dataObjectCharacter.turnSystem != null)
        {
            TurnSystem.EstablishFromDataObject(dataObjectCharacter.turnSystem);
        }
        
        if (dataObjectCharacter.chargeConfig != null)
        {
            ChargeConfig.EstablishFromDataObject(dataObjectCharacter.chargeConfig);
        }

        if (dataObjectCharacter.hPConfig != null)
        {
            HPConfig.EstablishFromDataObject(dataObjectCharacter.hPConfig);
        }

        foreach (DataObjectStatusEffect statusData in dataObjectCharacter.statusEffects)
        {
            // Effects already on the character with the same code are updated in place, and new
            // codes are instantiated and attached; effects missing from the data stay as they are.
            if (StatusEffectBucket.StatusEffects.Any(x => x.Code == statusData.code))
            {
                StatusEffectBucket.GetStatusEffect(statusData.code).EstablishFromDataObject(statusData);
            }
            else
            {
                StatusEffect statusToBeAttached = StatusEffectsFactory.instance.InstantiateStatusEffect(statusData);
                StatusEffectBucket.AttachStatusEffect(statusToBeAttached, false);
            }
        }
    }

    public virtual DataObject ToDataObject(DataObject dataObject)
    {
        // The caller supplies the DataObjectCharacter instance, which is filled in and returned.
        DataObjectCharacter dataObjectCharacter = dataObject as DataObjectCharacter;
        dataObjectCharacter.code = Code;
        dataObjectCharacter.turnSystem = TurnSystem.ToDataObject(new DataObjectCombatantTurnSystem()) as DataObjectCombatantTurnSystem;
        dataObjectCharacter.chargeConfig = ChargeConfig.ToDataObject(new DataObjectGravitonChargeConfig()) as DataObjectGravitonChargeConfig;
        dataObjectCharacter.hPConfig = HPConfig.ToDataObject(new DataObjectHPConfig()) as DataObjectHPConfig;
        // Status effects are appended to the caller's list, so a list that already holds entries
        // ends up with both the old and the new ones.
        foreach (StatusEffect statusEffect in StatusEffectBucket.StatusEffects)
        {
            dataObjectCharacter.statusEffects.Add(statusEffect.ToDataObject(new DataObjectStatusEffect()) as DataObjectStatusEffect);
        }

        return dataObject;
    }
}
