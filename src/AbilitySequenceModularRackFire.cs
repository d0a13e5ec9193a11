/*
 * Fires the modules of one rack as a battle ability sequence, in an order derived from how the
 * modules are wired. Content focuses the rack owner and builds a list of the modules that will
 * fire this turn. It gives each module a WiringOrder from its upstream modules, then loops: each
 * pass takes the unfired modules with the lowest Priority and queues and resolves that module's
 * ability as a subsequence. When several modules tie, the tie is broken automatically or by a
 * player query, which decrements the chosen entry's Priority and recomputes the wiring order.
 * Afterwards the begun and finished flags of every listed module are reset.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AbilitySequenceModularRackFire : AbilitySequence
{
    /// <summary>
    /// Every module that will fire this turn, filled once by BuildFiringList. Entries are never
    /// removed, so progress is tracked only through each module's HasBegunActingThisTurn flag.
    /// </summary>
    public List<ModuleFiringStruct> modulesToFire = new List<ModuleFiringStruct>();

    /// <summary>
    /// Rebuilt on each loop pass from modulesToFire, holding only the modules that have not yet
    /// begun, in sorted order.
    /// </summary>
    public List<ModuleFiringStruct> remainingModulesToFire = new List<ModuleFiringStruct>();
    
    /// <summary>
    /// The remaining entries that share the lowest Priority. One entry fires directly; several go
    /// to DecideOnNextModuleToFire.
    /// </summary>
    public List<ModuleFiringStruct> nextModulesToFire = new List<ModuleFiringStruct>();

    /// <summary>
    /// Requires the source ability to be an AbilityModularRackFire, because any other type makes
    /// the as-cast null and reading Rack then throws.
    /// </summary>
    public ModuleRack ModuleRack => (Ability as AbilityModularRackFire).Rack;

    /// <summary>
    /// Appends without clearing and is called once per Content run, so a second call would add
    /// duplicate entries.
    /// </summary>
    protected void BuildFiringList()
    {
        foreach (Module module in ModuleRack.Modules.Where(x => x.ModuleAbility.WillBeFiredThisTurn()))
        {
            LogLine("Adding " + module.Configuration.name + " to firing list", LogType.status);

            // Every entry starts at Priority 0; it is lowered later only to single out one of
            // several tied candidates.
            ModuleFiringStruct moduleFiringStruct = new ModuleFiringStruct(module)
            {
                Priority = 0
            };

            modulesToFire.Add(moduleFiringStruct);

        }
    }
    
    /// <summary>
    /// Visits only modules that have upstream wiring, in ascending DistanceFromPowerSource, so
    /// upstream entries usually get their value before downstream ones read it. Modules with no
    /// upstream module keep the WiringOrder of 0 set by the constructor. The 1 / Mathf.Pow(10,
    /// distance) term is float division: distance 1 adds 0.1 and distance 2 adds 0.01.
    /// </summary>
    public void CalculateFiringOrderSequentialModules()
    {
        foreach (ModuleFiringStruct moduleToFire in modulesToFire
                     .Where(x => x.Module.inputJackConfig.ModulesWiredBefore().Count > 0)
                     .OrderBy(x => x.DistanceFromPowerSource))
        {
            // With several upstream modules, the result is the largest WiringOrder + Priority
            // among them, plus the distance term.
            if (moduleToFire.Module.inputJackConfig.ModulesWiredBefore().Count > 1)
            {
                moduleToFire.WiringOrder = moduleToFire.Module.inputJackConfig.ModulesWiredBefore()
                    .Select(x => modulesToFire.Find(y => y.Module == x)).Max(x => 
                        x.WiringOrder + x.Priority) + 1 / Mathf.Pow(10, moduleToFire.DistanceFromPowerSource);
            }
            else if (moduleToFire.Module.inputJackConfig.ModulesWiredBefore().Count == 1)
            {
                ModuleFiringStruct previousModuleFiringStruct = modulesToFire.Find(x => moduleToFire.Module.inputJackConfig.ModulesWiredBefore()[0] == x.Module);
                // A single upstream module that is not in the firing list makes this module count
                // as a root, with WiringOrder 0.
                if (previousModuleFiringStruct == null)
                {
                    moduleToFire.WiringOrder = 0;
                }
                else
                {
                    // Example: the upstream entry has WiringOrder 0.1 and Priority 0, and this
                    // module has distance 2, so the result is 0.1 + 0 + 0.01 = 0.11.
                    moduleToFire.WiringOrder = previousModuleFiringStruct.WiringOrder + previousModuleFiringStruct.Priority + 1 / Mathf.Pow(10, moduleToFire.DistanceFromPowerSource);
                }
            }
        }
    }

    protected override IEnumerator Content()
    {
        Turn().turnOrderConfig.SaveTurnOrderBefore();

        // Focus rack owner
        ModularScreen.instance.focusConfig.Focus(ModuleRack.Owner as ICombatant, ignoreTimer: true);

        // Cancel any in-progress wiring operations on the affected rack
        ModularScreen.instance.wiringController.CancelCurrentWiringOperation();

        // If none of the modules are wired, show an error
        if (ModuleRack.Modules.Count(x => x.ModuleAbility.WillBeFiredThisTurn()) == 0)
        {
            // With no firing module the list stays empty, so the firing loop below runs zero
            // passes.
            yield return StartCoroutine(ErrorRackNotWired());
        }
        else
        {
            // Build firing order
            BuildFiringList();
            
            // Must run after BuildFiringList, because it reads and writes the entries in
            // modulesToFire.
            CalculateFiringOrderSequentialModules();
        }
        
        // Release actions
        if (Timing().beforeResolution > 0)
        {
            yield return StartCoroutine(TimingManager.instance.WaitForSeconds(Timing().beforeResolution));
        }
        
        // Invoked before the subsequence resolution below, so subsequences that are queued by then
        // are resolved before any module fires.
        HookManager.instance.onBeginningOfFiringSequence.Invoke(this);
        
        // Release actions - resolve
        if (subSequences.Count > 0)
        {
            yield return StartCoroutine(ResolveSubsequences());
        }

        // The rack stays live for the whole firing loop and is switched off again once the loop
        // ends.
        ModuleRack.IsLive = true;
        // Ends once every listed module that still exists has begun acting. Destroyed modules
        // compare as null and are skipped.
        while (modulesToFire.Count(x => x.Module && !x.Module.ModuleAbility.HasBegunActingThisTurn) > 0)
        {
            // The preference is read again on every pass. bool.Parse accepts only "true" or
            // "false" (case-insensitive) and throws FormatException on any other stored string.
            if (!bool.Parse(PlayerPrefs.GetString("fullControlMode", "false")))
            {
                // A bool key sorts false before true, so modules that are not held back come
                // first, then lower WiringOrder, then lower world x. The resulting order decides
                // which entry wins the automatic tie-break.
                remainingModulesToFire =   modulesToFire.Where(x =>
                            x.Module && !x.Module.ModuleAbility.HasBegunActingThisTurn)
                        .OrderBy(x => x.Module.ModuleAbility.IsHeldBackBecauseOfWiring(this))
                        .ThenBy(x =>
                            x.Module.ModuleAbility.IsGenerallyHeldBack(this))
                        .ThenBy(x => x.Module.ModuleAbility.IsWaitingForOtherModules(this))
                        .ThenBy(x => x.WiringOrder)
                        .ThenBy(x => x.Module.ModulePhysicalRepresentation.transform.position.x) // left to right (h)
                        .ToList();
            }
            else
            {
                // In full control mode the order uses WiringOrder alone, because ties are always
                // put to the player.
                remainingModulesToFire =   modulesToFire.Where(x =>
                        x.Module && !x.Module.ModuleAbility.HasBegunActingThisTurn)
                    .OrderBy(x => x.WiringOrder)
                    .ToList();
            }
            // Selection uses Priority only. All entries start at 0, so any pass with two or more
            // entries left at the same Priority yields several candidates. Example: priorities 0,
            // 0 and -1 yield only the -1 entry. In practice every pick except the last goes
            // through DecideOnNextModuleToFire, and the next pass then fires the entry it lowered.
            nextModulesToFire = remainingModulesToFire.Where(x => x.Priority == remainingModulesToFire.Min(y => y.Priority)).ToList();
            
            if (nextModulesToFire.Count == 0)
            {
                LogLine("No next module to fire", LogType.status);
                // Leaves the loop instead of spinning when no candidate is found.
                break;
            }
            else if (nextModulesToFire.Count == 1)
            {
                Module next = nextModulesToFire[0].Module;

                LogLine("NEXT: " + next.Code, LogType.status);

                // A module without an ability is logged and marked as begun, so it is not
                // selected again.
                if (!next.Ability)
                {
                    LogLine(next.Code + " has no ability to fire.", LogType.status);
                    // Without this flag the loop condition would stay true and the same module
                    // would be picked forever.
                    next.ModuleAbility.HasBegunActingThisTurn = true;
                }
                else
                {
                    // Resolving this subsequence runs the module's AbilitySequence.Content, which
                    // sets HasBegunActingThisTurn on a Module carrier and so drops the module from
                    // later passes.
                    nextModulesToFire[0].ModuleAbilitySequence = next.Ability.QueueSubSequence(this) as AbilitySequence;
                    
                    if (subSequences.Count > 0)
                    {
                        yield return StartCoroutine(ResolveSubsequences());
                    }
                }
            }
            else
            {
                // Afterwards one entry has the lowest Priority, so the next pass fires it alone.
                yield return StartCoroutine(DecideOnNextModuleToFire(nextModulesToFire));
            }
        }
        
        // Deactivate firing state of rack
        ModuleRack.IsLive = false;

        // Resets both flags, including those set on modules without an ability, so the rack can
        // fire again on a later turn.
        foreach (Module act in modulesToFire.Select(x=> x.Module))
        {
            act.ModuleAbility.HasBegunActingThisTurn = false;
            act.ModuleAbility.HasFinishedActingThisTurn = false;
        }
    }

    protected IEnumerator DecideOnNextModuleToFire(List<ModuleFiringStruct> nextModulesToFire)
    {
        LogLine("Decide next module to fire between", LogType.status);
        foreach (ModuleFiringStruct firing in nextModulesToFire)
        {
            LogLine("- " + firing.Module.Configuration.name + " (held b/c of wiring " + firing.Module.ModuleAbility.IsHeldBackBecauseOfWiring(this) + ", generally held back " + firing.Module.ModuleAbility.IsGenerallyHeldBack(this) + ", waiting for other modules: " + firing.Module.ModuleAbility.IsWaitingForOtherModules(this) + ")", LogType.status);
        }

        // Full control mode always prompts with every tied candidate.
        if (bool.Parse(PlayerPrefs.GetString("fullControlMode", "false")))
        {
            // The second branch prompts only when more than one candidate is waiting for other
            // modules and every candidate is waiting or held back by wiring. It offers just the
            // waiting candidates that are not held back by wiring.
            yield return StartCoroutine(PromptFiringConflictToPlayer(nextModulesToFire.ToList()));
        }
        else if (nextModulesToFire.Count(x => x.Module.ModuleAbility.IsWaitingForOtherModules(this)) > 1 && nextModulesToFire.All(x => x.Module.ModuleAbility.IsWaitingForOtherModules(this) || x.Module.ModuleAbility.IsHeldBackBecauseOfWiring(this)))
        {
            // Player decides in this case
            yield return StartCoroutine(PromptFiringConflictToPlayer(nextModulesToFire.Where(x => !x.Module.ModuleAbility.IsHeldBackBecauseOfWiring(this) && x.Module.ModuleAbility.IsWaitingForOtherModules(this)).ToList()));
        }
        else
        {
            // Descending on the bool puts modules that are not held back by wiring first.
            // OrderByDescending is stable, so among those the earliest in the sorted remaining
            // list wins. First cannot fail here, because this method is only reached with two or
            // more candidates.
            ModuleFiringStruct moduleFiringStruct = nextModulesToFire.OrderByDescending(x => !x.Module.ModuleAbility.IsHeldBackBecauseOfWiring(this)).First();
            LogLine("- NEXT: " + moduleFiringStruct.Module.Configuration.name, LogType.status);
            // Gives this entry the unique lowest Priority. The recalculation then lowers
            // downstream WiringOrders too, because they add the upstream Priority. Example:
            // upstream WiringOrder 0 and Priority -1 at distance 2 give -1 + 0.01 = -0.99.
            moduleFiringStruct.Priority--;
            CalculateFiringOrderSequentialModules();
            yield break;
        }

    }

    protected IEnumerator PromptFiringConflictToPlayer(List<ModuleFiringStruct> conflictingModules)
    {
        LogLine("MANUALLY RESOLVE FIRING CONFLICT BETWEEN", LogType.status);

        foreach (ModuleFiringStruct firing in conflictingModules)
        {
            LogLine(firing.Module.Configuration.name + ", ", LogType.status);
        }

        LogLine("", LogType.status);
            

        // The query is added as a component on this sequence's GameObject and runs as a
        // subsequence in the same sequence tree.
        QueryModuleFiringConflict firingConflictQuery = gameObject.AddComponent<QueryModuleFiringConflict>();
        firingConflictQuery.SequenceTree = sequenceTree;
        firingConflictQuery.SequenceTree.parentSequence = this;
        
        AddSubSequence(firingConflictQuery);
        // Must be set before the query's Resolve starts below.
        firingConflictQuery.ConflictingModules = conflictingModules.Select(x => x.Module).ToList();
                
        ModularScreen.instance.focusConfig.Focus(ModuleRack.Owner as ICombatant, ignoreTimer: true);
        yield return StartCoroutine(firingConflictQuery.Resolve());
        
        if (firingConflictQuery.TargetedModule)
        {
            // The player's pick loses one Priority, so the next pass fires it.
            conflictingModules.Find(x => x.Module == firingConflictQuery.TargetedModule).Priority--;
        }
        else
        {
            Debug.LogError("[AbilitySequenceModularRackFire] No module selected, auto resolve", this);
            // If nothing was chosen, one conflicting entry is picked with RandomElement so the
            // loop can still advance.
            conflictingModules.RandomElement().Priority--;
        }

        CalculateFiringOrderSequentialModules();
    }
    
    /// <summary>
    /// Plays the owner's "Error" sound when the owner implements IHasFMODSound, then shows two
    /// error messages on the modular screen. The first message has $NAME$ filled with the owner's
    /// name. Content then pauses for 1.5 seconds through TimingManager.
    /// </summary>
    public IEnumerator ErrorRackNotWired()
    {
        IHasFMODSound hasFMODSound = ModuleRack.Owner as IHasFMODSound;
        if (hasFMODSound is not null)
        {
            hasFMODSound.SoundConfig?.Play("Error");
        }

        MessagingManager.instance.CreateScreenMessage(ScreenManager.instance.GetScreen(ScreenModeLeft.modular),
            MessageType.error, ModuleRack.Owner as Basic, "error-racknotwired", new Dictionary<string, string>()
            .Append(new KeyValuePair<string, string>("$NAME$", (ModuleRack.Owner as IHasName).Name())).ToDictionary(x => x.Key, x => x.Value), 4f);
        
        MessagingManager.instance.CreateScreenMessage(ScreenManager.instance.GetScreen(ScreenModeLeft.modular),
            MessageType.error, ModuleRack.Owner as Basic, "message-rackconnect", new Dictionary<string, string>(), 4f);

        yield return StartCoroutine(TimingManager.instance.WaitForSeconds(1.5f));
    }
}
