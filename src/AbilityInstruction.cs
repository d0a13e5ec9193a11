/*
 * One candidate ability use for the AI, holding its target query instructions and a running
 * desirability. EvaluateDesirability first projects the charge inflictions the ability's action
 * would cause, since preference sets read the grav ones back through ProjectedGravInflictions;
 * then it scores the ability itself and each single-target instruction, sorts the targets best
 * first, and renames the asset with the total. The log collects each step for inspection.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


[System.Serializable]
public class AbilityInstruction : ScriptableObject, IHasLog
{
    [SerializeField]
    public List<TargetQueryInstruction> TargetQueryInstructions = new();
    public BasicSequence sequence;
    public Ability Ability;
    public float AbilityBaseDesirability;
    public List<Infliction> ProjectedInflictions = new();
    /// <summary>
    /// A new filtered list on every read: only charge inflictions of the two grav types, others
    /// dropped.
    /// </summary>
    public List<InflictionCharge> ProjectedGravInflictions
    {
        get
        {
            return ProjectedInflictions.Where(x => x is InflictionCharge charge && (charge.Type == InflictionChargeType.gravitonInfliction || charge.Type == InflictionChargeType.gravDissipation)).Cast<InflictionCharge>().ToList();
        }
    }
    public float TotalDesirability
    {
        get
        {
            // E.g. base 2 with targets scoring 1.5 and -0.5 gives 3.
            return AbilityBaseDesirability + TargetQueryInstructions.Sum(x => x.Desirability);
        }
    }
    [SerializeField]
    protected SequenceLog sequenceLog = new();
    public SequenceLog Log { get { return sequenceLog; } }
    public void LogLine(string newLine, LogType logType = LogType.status)
    {
        Log.Log(newLine, logType);
    }

    public static AbilityInstruction CreateAbilityInstruction(BasicSequence sequence, Ability ability = null)
    {
        // Built through ScriptableObject.CreateInstance; there are no targets yet, so the name
        // holds the carrier code, an arrow and a total of 0.
        AbilityInstruction newAbilityInstruction = CreateInstance<AbilityInstruction>();
        newAbilityInstruction.sequence = sequence;
        newAbilityInstruction.Ability = ability;
        newAbilityInstruction.RefreshName();
        return newAbilityInstruction;
    }

    void RefreshName()
    {
        if (Ability != null)
        {
            name = Ability.AbilityCarrier.Code + " -> ";
        }
        else
        {
            name = "Ability -> ";
        }

        foreach (TargetQueryInstruction targetQueryInstruction in TargetQueryInstructions)
        {
            name += targetQueryInstruction.Target.Code;
            // Separator only between entries, e.g. "X -> A, B; TOTAL DES: 3".
            if (TargetQueryInstructions.IndexOf(targetQueryInstruction) < TargetQueryInstructions.Count - 1)
            { name += ", "; }
        }
        name += "; TOTAL DES: " + TotalDesirability.ToString();
    }

    public void EvaluateDesirability()
    {
        ConstructProjectedInflictions();
        EvaluateAbilityDesirability();
        EvaluateTargetingPreferenceSetDesirability();

        //sorts the targetinstructions
        TargetQueryInstructions = TargetQueryInstructions.OrderByDescending(x => x.Desirability).ToList();
        LogLine("Total Desirability: " + TotalDesirability.ToString(), LogType.status);
        RefreshName();
    }

    void EvaluateAbilityDesirability()
    {
        if (Ability != null)
        {
            // Overwrites any earlier base value, then each ability preference may add to it; null
            // entries are skipped. With no ability the base is left as it was.
            AbilityBaseDesirability = Ability.baseWeight;
            LogLine("Base Desirability: " + Ability.baseWeight.ToString(), LogType.status);

            foreach (AITargetingPreferenceSet preferenceSet in Ability.abilityPreferences)
            {
                preferenceSet?.EvaluateAbilityDesirability(sequence, this);
            }
        }
    }

    void EvaluateTargetingPreferenceSetDesirability()
    {
        // Only instructions whose target source is a single-target query are scored; others keep
        // their desirability.
        foreach (TargetQueryInstruction targetQueryInstruction in TargetQueryInstructions.Where(x => x.TargetSource is TargetQueryElementSingle))
        {
            targetQueryInstruction.EvaluateTargetDesirability(sequence, this);
        }
    }

    void ConstructProjectedInflictions()
    {
        // Rack fire: every module firing this turn with a projected action adds its own
        // inflictions and those of its status effects; other abilities use their own projected
        // action; with neither, nothing is projected and an error is logged.
        if (Ability && Ability is AbilityModularRackFire rackFire)
        {
            foreach (Module module in rackFire.Rack.Modules.Where(x => x.ModuleAbility.WillBeFiredThisTurn() && x.Ability.ActionBucket.PickAction(ActionFactuality.projection,sequence) != null))
            {
                ConstructProjectedInflictionsForModule(module);
            }
        }
        else if (Ability?.ActionBucket?.PickAction(ActionFactuality.projection, sequence))
        {
            // The projected action is picked again here, and only its infliction group elements
            // are used.
            foreach (InflictionGroupSource inflictionGroup in Ability.ActionBucket.PickAction(ActionFactuality.projection, sequence).ActionElements.Where(x=> x is InflictionGroupSource).Cast<InflictionGroupSource>())
            {
                AddProjectedChargeInflictions(inflictionGroup);
            }
        }
        else
        {
            LogLine("No ability or no action found", LogType.error);
        }
    }

    void ConstructProjectedInflictionsForModule(Module module)
    {
        foreach (InflictionGroupSource inflictionGroupSource in module.Ability.ActionBucket.PickAction(ActionFactuality.projection, sequence).ActionElements.Where(x=> x is InflictionGroupSource).Cast<InflictionGroupSource>())
        {
            LogLine("Constructing projected inflictions for " + inflictionGroupSource.name + " on module " + module.Configuration.name, LogType.status);
            AddProjectedChargeInflictions(inflictionGroupSource);
        }
        foreach (StatusEffect statusEffect in module.StatusEffectBucket.StatusEffects.Where(x=> x != null))
        {
            ConstructProjectionsInflictionsForStatusEffectOnModule(module, statusEffect);
        }
    }

    void ConstructProjectionsInflictionsForStatusEffectOnModule(Module module, StatusEffect statusEffect)
    {
        // A missing bucket or action falls through to an empty sequence, so such status effects
        // add nothing.
        foreach (InflictionGroupSource inflictionGroupSource in statusEffect.ActionBucket?.PickAction(ActionFactuality.projection, sequence)?.ActionElements.Where(x => x is InflictionGroupSource).Cast<InflictionGroupSource>() ?? Enumerable.Empty<InflictionGroupSource>())
        {
            LogLine("Constructing projected inflictions for " + statusEffect.name + " on module " + module.Configuration.name, LogType.status);
            AddProjectedChargeInflictions(inflictionGroupSource);
        }
    }

    /// <summary>
    /// Only charge sources yield inflictions. The group's target source decides how many: one per
    /// possible target for an area query, one per target instruction using the same single-target
    /// source, or one for the projected reference of any other source.
    /// </summary>
    void AddProjectedChargeInflictions(InflictionGroupSource inflictionGroup)
    {
        foreach (InflictionSourceCharge inflictionSourceCharge in inflictionGroup.inflictionSources.Where(x => x is InflictionSourceCharge).Cast<InflictionSourceCharge>())
        {
            if(inflictionGroup.targetSource is TargetQueryElementCombatantsAOE aoeTargetSource)
            {
                // Targets come from the queue's current sequence and the battle's sequence, not
                // from this instruction's sequence.
                foreach (ITargetable target in aoeTargetSource.PossibleTargets(BasicManager<SequenceQueue>.instance.CurrentSequence, BasicManager<BattleManager>.instance.CurrentBattleSequence))
                {
                    InflictionCharge newInfliction = inflictionSourceCharge.InstantiateInfliction(this) as InflictionCharge;
                    newInfliction.Target = target as IInflictable;
                    ProjectedInflictions.Add(newInfliction);
                    newInfliction.RefreshName();
                    LogLine("Added queried aoe infliction " + newInfliction.name, LogType.status );
                }

            }
            else if (inflictionGroup.targetSource is TargetQueryElementSingle)
            {
                // E.g. two target instructions sharing this source give two inflictions per charge
                // source.
                foreach (TargetQueryInstruction targetQueryInstruction in TargetQueryInstructions.Where(x => x.TargetSource == inflictionGroup.targetSource))
                {
                    InflictionCharge newInfliction = inflictionSourceCharge.InstantiateInfliction(this) as InflictionCharge;
                    newInfliction.Target = targetQueryInstruction.Target as IInflictable;
                    ProjectedInflictions.Add(newInfliction);
                    newInfliction.RefreshName();
                    LogLine("Added queried infliction " + newInfliction.name, LogType.status);
                }
            }
            else
            {
                InflictionCharge newInfliction = inflictionSourceCharge.InstantiateInfliction(this) as InflictionCharge;
                // The source is cast to IObjectReference and asked for the target it would
                // reference in this projection.
                newInfliction.Target = (inflictionGroup.targetSource as IObjectReference).GetProjectedReference(this, sequence) as IInflictable;
                ProjectedInflictions.Add(newInfliction);
                newInfliction.RefreshName();
                LogLine("Added observed infliction " + newInfliction.name, LogType.status);
            }
        }
    }
}
