/*
 * Drives the one-time tutorial popups of a scripted tutorial run. Each popup has a has-opened flag
 * and a prefab, and each predicate method combines that flag with the current level id, the
 * running sequence, whose turn it is, the timeline time or a module's state. Setting
 * AbilityQueryCounts or GravEquilibriumHits starts the CheckForTutorialWindowOpen coroutine, which
 * takes the first matching case in a fixed order and opens at most one window per call. The
 * HookManager's beforeInfliction event feeds the separate cooldown check. Spawned windows stay in
 * openWindows until QuitSequence removes them, and level-change listeners registered in Start
 * retune turn phasing and a natural disaster's first turn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Gameplay.Zones;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

public class TutorialManager : BasicManager<TutorialManager> {
    public const float SPEED_FACTOR = 0.85f;

    [FormerlySerializedAs("SlopperJohnson")]
    public PlayerCharacterConfiguration SlopperJohnsonConfig;
    [FormerlySerializedAs("SlopperJackson")]
    public PlayerCharacterConfiguration SlopperJacksonConfig;
    [SerializeField] private EnemyConfiguration _chronocat;
    [SerializeField] private ModuleConfiguration _moduleConfigurationPotion;
    /// <summary>
    /// Backing field for AbilityQueryCounts. Only the values 1 and 2 matter to the predicates here:
    /// they select the racks window and the backpack window on level "0.1.M.0".
    /// </summary>
    [SerializeField] private int _abilityQueryCounts;

    public bool HasOpenedTutorialWindowRacks;
    public GameObject infoWindowModularRack;
    public GameObject infoWindowEnergy;
    public GameObject infoWindowWiring;
    public bool HasOpenedWindowBackpack;
    [SerializeField] private GameObject infoWindowModularBackpack;
    public bool HasOpenedWindowLootAmplifier;
    [SerializeField] private GameObject tutorialWindowLootAmplifier;
    public bool HasOpenedWindowSensors;
    [SerializeField] private GameObject tutorialWindowSensors1;
    public GameObject tutorialWindowSensors2;
    public bool hasOpenedWindowLootAccumulator;
    [SerializeField] private GameObject tutorialWindowLootAccumulator;
    public bool hasSlopperJacksonJoined;
    public bool hasOpenedWindowTimeline;
    public GameObject tutorialWindowTimeline;
    public GameObject tutorialWindowTimeline2;
    public int turnOrderChanged;
    public GameObject infoWindowTurnOrder;
    public bool hasOpenedWindowRegenerationCell;
    public GameObject tutorialWindowRegenerationCell;
    public bool hasOpenedWindowPlasma;
    public GameObject tutorialWindowPlasma;
    public bool hasOpenedWindowDualGenerator;
    public GameObject tutorialWindowDualGenerator;
    public bool hasOpenedWindowDecelerate;
    public GameObject tutorialWindowDecelerate1;
    public GameObject tutorialWindowDecelerate2;
    public bool hasOpenedWindowChargeAccumulator;
    public GameObject tutorialWindowChargeAccumulator;
    public GameObject tutorialWindowChargeAccumulator2;
    public bool hasOpenedWindowCooldown;
    public GameObject tutorialWindowCooldown;
    public int inflictionGravitonicChargeCount;
    public GameObject infoWindowGravCharge;
    public GameObject infoWindowGravCharge2;
    public bool hasOpenedWindowPlasmaConverter;
    public GameObject tutorialWindowPlasmaConverter;
    /// <summary>
    /// Backing field for GravEquilibriumHits. A count of exactly 1 opens the grav equilibrium
    /// window, and any other count skips it.
    /// </summary>
    [SerializeField] private int _gravEquilibriumHits;
    [FormerlySerializedAs("hasOpenedWindowGrading")] public bool hasOpenedWindowRating;
    [FormerlySerializedAs("tutorialWindowGrading")] public GameObject tutorialWindowRating;
    public bool hasOpenedWindowDischargeAccumulator;
    public GameObject tutorialWindowDischargeAccumulator;
    public bool hasOpenedWindowBossShroom;
    public GameObject tutorialWindowBossShroom;
    public bool hasOpenedWindowGravEquilibrium;
    public GameObject infoWindowGravEquilibrium;
    public bool hasOpenedWindowLootFactoryPotion;
    [SerializeField] private GameObject tutorialWindowLootFactoryPotion;
    public bool HasOpenedVendingMachine;

    [SerializeField] protected Module _moduleBoughtInCamp;

    [SerializeField]
    public PlayerCharacter PlayerCharacterJohnson => CurrentRun.playerSquad.PlayerCharacters().Find(x => x.CharacterConfiguration == SlopperJohnsonConfig);
    public PlayerCharacter PlayerCharacterJackson => CurrentRun.playerSquad.PlayerCharacters().Find(x => x.CharacterConfiguration == SlopperJacksonConfig);

    /// <summary>
    /// Returns the first controller registered for the given configuration, or null when
    /// CampStructureUnlockControllers holds none.
    /// </summary>
    public CampStructureUnlockController GetUnlockController(CampStructureConfiguration campStructureConfig)
    {
        return CampStructureUnlockControllers.FirstOrDefault(x => x.Configuration == campStructureConfig);
    }
    public List<CampStructureUnlockController> CampStructureUnlockControllers = new List<CampStructureUnlockController>();

    /// <summary>
    /// Every assignment, even one that writes an unchanged value, starts a fresh
    /// CheckForTutorialWindowOpen coroutine. The caller's increments are therefore what advance the
    /// racks and backpack steps.
    /// </summary>
    public int AbilityQueryCounts
    {
        get => _abilityQueryCounts;
        set
        {
            _abilityQueryCounts = value;
            StartCoroutine(CheckForTutorialWindowOpen());
        }
    }
    /// <summary>
    /// Same pattern as AbilityQueryCounts: each write re-runs the window check, which opens the
    /// grav equilibrium window when the count is exactly 1.
    /// </summary>
    public int GravEquilibriumHits
    {
        get => _gravEquilibriumHits;
        set
        {
            _gravEquilibriumHits = value;
            StartCoroutine(CheckForTutorialWindowOpen());
        }
    }

    /// <summary>
    /// Writing the module raises tutorialChanged so listeners can refresh. No window check is
    /// started.
    /// </summary>
    public Module ModuleBoughtInCamp
    {
        get => _moduleBoughtInCamp;
        set
        {
            _moduleBoughtInCamp = value;
            tutorialChanged.Invoke();
        }
    }

    /// <summary>
    /// True while any spawned window has not yet been passed to QuitSequence.
    /// </summary>
    public bool IsTutorialWindowOpen() {
        return openWindows.Count > 0;
    }

    public Run CurrentRun { get => BasicManager<RunManager>.instance.currentRun; }
    /// <summary>
    /// Null when there is no battle or no current turn. In that case every "is
    /// PlayerCharacterConfiguration" test below fails instead of throwing.
    /// </summary>
    public CombatantConfiguration CurrentTurnCombatantConfig { get => BasicManager<BattleManager>.instance.CurrentBattle?.TurnSystem.CurrentTurn?.Combatant.CombatantConfiguration; }
    
    public List<TutorialSequence> openWindows = new List<TutorialSequence>();
    public UnityEvent tutorialChanged = new UnityEvent();
   
    /// <summary>
    /// Fires for the first ability query on level "0.1.M.0". With the flag still false, a count of
    /// 1 gives true there, while a count of 2 falls through to the backpack check.
    /// </summary>
    public bool ShouldOpenTutorialWindowRacks() {
        if (HasOpenedTutorialWindowRacks is false  && AbilityQueryCounts == 1) {
            return CurrentRun.worldManager.CurrentLevel.GetUniqueLevelId().ToString() == "0.1.M.0";
        }
        return false;
    }
    
    protected bool ShouldOpenTutorialWindowBackpack() {
        if (HasOpenedWindowBackpack is false && AbilityQueryCounts == 2) {
            return CurrentRun.worldManager.CurrentLevel.GetUniqueLevelId().ToString() == "0.1.M.0";
        }
        return false; 
    }
    
    /// <summary>
    /// True while a loot selection sequence is running on level "0.1.M.0", so the window waits for
    /// the loot screen of that level.
    /// </summary>
    protected bool ShouldOpenTutorialWindowLootAmplifier() {
        if (HasOpenedWindowLootAmplifier is false) {
            if (CurrentRun.worldManager.CurrentLevel.GetUniqueLevelId().ToString() == "0.1.M.0") {
                return BasicManager<SequenceQueue>.instance.CurrentSequence is LootSelectionSequence;
            } 
        }
        return false;
    }
    
    /// <summary>
    /// Requires both a battle and a current turn before comparing the acting combatant with
    /// SlopperJohnsonConfig, so it only fires during that character's turn in battle.
    /// </summary>
    protected bool ShouldOpenTutorialWindowSensors() {
        if (HasOpenedWindowSensors is false) {
            if (CurrentRun.worldManager.CurrentLevel.GetUniqueLevelId().ToString() == "0.1.M.1") {
                if (BasicManager<BattleManager>.instance.CurrentBattle && BasicManager<BattleManager>.instance.CurrentTurn()) {
                    return CurrentTurnCombatantConfig is PlayerCharacterConfiguration playerCharacterConfiguration && playerCharacterConfiguration == SlopperJohnsonConfig;
                }
            }
        }
        return false;
    }
    
    protected bool ShouldOpenTutorialWindowLootAccumulator() {
        if (hasOpenedWindowLootAccumulator is false) {
            if (CurrentRun.worldManager.CurrentLevel.GetUniqueLevelId().ToString() == "0.1.M.1") {
                return BasicManager<SequenceQueue>.instance.CurrentSequence is LootSelectionSequence;
            }
        }
        return false;
    }
    
    protected bool ShouldOpenTutorialWindowTimeline() {
        if (hasOpenedWindowTimeline is false) {
            if (CurrentRun.worldManager.CurrentLevel.GetUniqueLevelId().ToString() == "0.1.M.3") {
                return CurrentTurnCombatantConfig is PlayerCharacterConfiguration playerCharacterConfiguration && playerCharacterConfiguration == SlopperJohnsonConfig;
            }
        }
        return false;
    }

    /// <summary>
    /// True when SlopperJackson is in the squad and at least one output of its module-generatordual
    /// is not fully wired. When every output is wired, or when there are no outputs, All returns
    /// true and the result is false.
    /// </summary>
    public bool ShouldOpenTutorialWindowDualGenerator() {
        if (hasOpenedWindowDualGenerator is false)
        {
            if (CurrentRun.worldManager.CurrentLevel.GetUniqueLevelId().ToString() == "0.1.M.3")
            {
                if (PlayerCharacterJackson != null)
                {
                    return      !PlayerCharacterJackson.ModuleRack.Modules
                                .Find(x => x.Code == "module-generatordual") 
                                .outputJackConfig.outputs.All(x => x.pluggingConfig
                                .IsFullyWired());
                }
            }
        }
        return false;
    }
    
    /// <summary>
    /// Fires on a SlopperJackson turn on level "0.1.M.3". In the coroutine it is checked after the
    /// timeline window, which matches SlopperJohnson's turns on the same level.
    /// </summary>
    protected bool ShouldOpenTutorialWindowDecelerate() {
        if (hasOpenedWindowDecelerate is false) {
            if (CurrentRun.worldManager.CurrentLevel.GetUniqueLevelId().ToString() == "0.1.M.3") {
                return CurrentTurnCombatantConfig is PlayerCharacterConfiguration playerCharacterConfiguration && playerCharacterConfiguration == SlopperJacksonConfig;
            }
        }
        return false;
    }
    
    /// <summary>
    /// Requires SlopperJohnson's turn with a timeline time above 10. For example, a turn at time 12
    /// qualifies and a turn at time 10 does not.
    /// </summary>
    protected bool ShouldOpenTutorialWindowChargeAccumulator()
    {
        if (hasOpenedWindowChargeAccumulator is false) {
            if (CurrentRun.worldManager.CurrentLevel.GetUniqueLevelId().ToString() == "0.1.M.3") {
                if (CurrentTurnCombatantConfig is PlayerCharacterConfiguration playerCharacterConfiguration && playerCharacterConfiguration == SlopperJohnsonConfig) {
                    return BasicManager<BattleManager>.instance.timeline.CurrentTime > 10;
                }
            }
        }
        return false;
    } 
    
    /// <summary>
    /// Reached through the beforeInfliction hook for every infliction. Only status-effect
    /// inflictions whose config name contains "status-modulecooldown" match.
    /// </summary>
    public bool ShouldOpenTutorialWindowCooldown(InflictionSequence inflictionSequence)
    {
        if (hasOpenedWindowCooldown is false) {
            if (inflictionSequence is InflictionSequenceStatusEffect inflictionSequenceStatusEffect) {
                return inflictionSequenceStatusEffect.Infliction.StatusEffectConfig.name.Contains("status-modulecooldown");
            }
        }
        return false;
    } 
    
    protected bool ShouldOpenTutorialWindowOverload() {
        if (hasOpenedWindowCooldown is false) {
            if (CurrentRun.worldManager.CurrentLevel.GetUniqueLevelId().ToString() == "0.1.M.3") {
                if (CurrentTurnCombatantConfig is PlayerCharacterConfiguration playerCharacterConfiguration && playerCharacterConfiguration == SlopperJohnsonConfig) {
                    return BasicManager<BattleManager>.instance.timeline.CurrentTime > 10;
                }
            }
        } 
        return false;       
    }

    /// <summary>
    /// Keyed on the charge accumulator flag rather than on a flag of its own. It answers true on
    /// every SlopperJackson turn past time 10 until the charge accumulator window has been opened,
    /// and never after that.
    /// </summary>
    protected bool ShouldMakeChronocatAvailableTarget()
    {
        if (hasOpenedWindowChargeAccumulator is false) {
            if (CurrentRun.worldManager.CurrentLevel.GetUniqueLevelId().ToString() == "0.1.M.3") {
                if (CurrentTurnCombatantConfig is PlayerCharacterConfiguration playerCharacterConfiguration && playerCharacterConfiguration == SlopperJacksonConfig) {
                    return BasicManager<BattleManager>.instance.timeline.CurrentTime > 10;
                }
            }
        }
        return false;       
    }

    /// <summary>
    /// Requires SlopperJackson's turn past time 15 in a battle. The chronocat branch sits earlier
    /// in the coroutine and matches those same turns until the charge accumulator window opens, so
    /// this check is only reached on them after that window has been shown.
    /// </summary>
    public bool ShouldOpenTutorialWindowBattleRating() {
        if (hasOpenedWindowRating is false) {
            if (CurrentRun.worldManager.CurrentLevel.GetUniqueLevelId().ToString() == "0.1.M.3") {
                if (CurrentTurnCombatantConfig is PlayerCharacterConfiguration playerCharacterConfiguration) {
                    if (playerCharacterConfiguration == SlopperJacksonConfig) {
                        if (BasicManager<BattleManager>.instance.CurrentBattle) {
                            return BasicManager<BattleManager>.instance.timeline.CurrentTime > 15;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Matches SlopperJohnson's turns past time 20, which also satisfy the earlier charge
    /// accumulator check. For example, if the first check runs at time 25 it opens the charge
    /// accumulator window, and a later check opens this one.
    /// </summary>
    public bool ShouldOpenTutorialWindowDischargeAccumulator() {
        if (hasOpenedWindowDischargeAccumulator is false) {
            if (CurrentRun.worldManager.CurrentLevel.GetUniqueLevelId().ToString() == "0.1.M.3") {
                if (CurrentTurnCombatantConfig is PlayerCharacterConfiguration playerCharacterConfiguration) {
                    if (playerCharacterConfiguration == SlopperJohnsonConfig) {
                        if (BasicManager<BattleManager>.instance.CurrentBattle) {
                            return BasicManager<BattleManager>.instance.timeline.CurrentTime > 20;
                        }
                    }
                }
            }
        } 
        return false;           
    }

    protected bool ShouldOpenTutorialWindowLootPlasmaConverter()
    {
        if (hasOpenedWindowPlasmaConverter is false) {
            if (CurrentRun.worldManager.CurrentLevel.GetUniqueLevelId().ToString() == "0.1.M.3") {
                return BasicManager<SequenceQueue>.instance.CurrentSequence is LootSelectionSequence;
            } 
        }
        return false;        
    }

    /// <summary>
    /// Opens as soon as the check runs on level "0.1.M.4", with no further condition.
    /// </summary>
    protected bool ShouldOpenTutorialWindowBossShroom() { 
        if (hasOpenedWindowBossShroom is false) {
            return CurrentRun.worldManager.CurrentLevel.GetUniqueLevelId().ToString() == "0.1.M.4";
        }
        return false;     
    }

    /// <summary>
    /// LevelChanged listener. On level "0.1.M.4" it clears dontCreateTurnAtTheBeginningOfCombat on
    /// the turn specificity of the natural disaster with code "naturaldisaster-gravequilibrium".
    /// The null-conditional chain makes the comparison false when no world or level is loaded.
    /// </summary>
    public void CheckForGravEquilibriumActivation()
    {
        if (CurrentRun.worldManager?.CurrentLevel?.GetUniqueLevelId().ToString() == "0.1.M.4") {
            (CurrentRun.worldManager.CurrentChapter.naturalDisasters
            .Find(x => x.Code == "naturaldisaster-gravequilibrium")
            .TurnSystem.specificity as CombatantTurnSystemSpecificityNaturalDisaster)
            .dontCreateTurnAtTheBeginningOfCombat = false;
        }
    }

    protected bool ShouldOpenTutorialWindowLootFactoryPotion()
    {
        if (hasOpenedWindowLootFactoryPotion is false) {
            if (CurrentRun.worldManager.CurrentLevel.GetUniqueLevelId().ToString() == "0.1.M.4") {
                return BasicManager<SequenceQueue>.instance.CurrentSequence is LootSelectionSequence;
            } 
        }
        return false;
    }

    /// <summary>
    /// Requires SlopperJohnson's turn past time 20 in a battle, plus a module-collectorhealing in
    /// that character's rack whose current charge value is above 0. Without that module the result
    /// is false.
    /// </summary>
    public bool ShouldOpenTutorialWindowPlasma() {
        if (hasOpenedWindowPlasma is false) {
            if (CurrentRun.worldManager.CurrentLevel.GetUniqueLevelId().ToString() == "0.1.M.4") {
                if (BasicManager<BattleManager>.instance.CurrentBattle) {
                    if (CurrentTurnCombatantConfig is PlayerCharacterConfiguration playerCharacterConfiguration && playerCharacterConfiguration == SlopperJohnsonConfig && BasicManager<BattleManager>.instance.timeline.CurrentTime > 20) {
                        if (PlayerCharacterJohnson.ModuleRack.Modules.Any(x => x.Configuration.name == "module-collectorhealing")) {
                            return PlayerCharacterJohnson.ModuleRack.Modules.Find(x => x.Configuration.name == "module-collectorhealing").ChargeConfig.CurrentChargeValue > 0;
                        }
                    } 
                }
            }
        }
        return false;
    } 

    /// <summary>
    /// Calls base.Start first, then subscribes the level-change and infliction listeners that
    /// OnDestroy removes. It also marks the tutorial as played in ProgressionManager and adjusts
    /// SlopperJohnson's generator once.
    /// </summary>
    public override void Start()
    {
        base.Start();
       
        BasicManager<WorldManager>.instance.LevelChanged.AddListener(CheckForGravEquilibriumActivation);
        BasicManager<WorldManager>.instance.LevelChanged.AddListener(CheckForModificationOfInitialTurnPhasingForBossfight);
        BasicManager<ProgressionManager>.instance.HasPlayedTutorial = true;
        BasicManager<HookManager>.instance.beforeInfliction.AddListener(CheckForTutorialWindowOpen);
        SetGeneratorExhaustionOfSlopperJohnsonToZero();
    } 

    /// <summary>
    /// Sets the exhaustion roll throws of SlopperJohnson's module-generator ability to 0 and adds 1
    /// to the modifier of that character's basic exhaustion roll. The modifier is incremented
    /// rather than assigned, so each extra call adds another 1. Nothing happens when the character
    /// is not in the squad.
    /// </summary>
    private void SetGeneratorExhaustionOfSlopperJohnsonToZero() {
        if (PlayerCharacterJohnson != null) {
            PlayerCharacterJohnson.ModuleRack.Modules
            .Find(x => x.Configuration.name == "module-generator").Ability.exhaustionConfig
            .exhaustionRoll.throws = 0;
            PlayerCharacterJohnson.TurnSystem.basicExhaustion
            .exhaustionRoll.modifier.Value += 1;
        }
    } 

    /// <summary>
    /// LevelChanged listener: once level "0.1.M.3" is current and complete, it applies the
    /// boss-fight phasing values.
    /// </summary>
    protected void CheckForModificationOfInitialTurnPhasingForBossfight() {
        if (CurrentRun.worldManager?.CurrentLevel?.GetUniqueLevelId().ToString() == "0.1.M.3") {
            if (CurrentRun.worldManager.CurrentLevel.Completion == LevelCompletionStatus.complete) {
                ModifyInitialTurnPhasingBeforeBossFight();
            }
        }
    }

    #region TutorialWindowListening

    public void CheckForTutorialWindowOpen(InflictionSequence inflictionSequence) {
        if (ShouldOpenTutorialWindowCooldown(inflictionSequence)) {
            // The flag is set before instantiating, so any later infliction finds
            // hasOpenedWindowCooldown true and opens nothing.
            hasOpenedWindowCooldown = true;
            InstantiateTutorialWindow(tutorialWindowCooldown);
        } 
    }

    /// <summary>
    /// Waits while the settings screen is enabled, then opens at most one window, taking the first
    /// true case in the order below. Each flag is set before the delay, so a coroutine started by a
    /// later property write during that delay skips the same window. The condition is evaluated
    /// only once, and the window still opens after the delay even if the state has moved on.
    /// </summary>
    public IEnumerator CheckForTutorialWindowOpen() {
        while (SettingsScreen.instance && SettingsScreen.instance.enabled) {
            yield return null;
        }

        if (ShouldOpenTutorialWindowRacks()) {
            HasOpenedTutorialWindowRacks = true;
            yield return StartCoroutine(WaitRoutine(0.7f));
            InstantiateTutorialWindow(infoWindowModularRack);
        } else if (ShouldOpenTutorialWindowBackpack()) {
            HasOpenedWindowBackpack = true;
            yield return StartCoroutine(WaitRoutine(0.3f));
            InstantiateTutorialWindow(infoWindowModularBackpack);
        } else if (ShouldOpenTutorialWindowLootAmplifier()) {
            HasOpenedWindowLootAmplifier = true;
            // Clears the hard lock on the first input of the squad module built from
            // _moduleConfigurationPotion before the loot amplifier window appears.
            BasicManager<RunManager>.instance.currentRun.playerSquad.Modules(true)
                .Find(x => x.Configuration == _moduleConfigurationPotion).inputJackConfig.inputs[0]
                .lockConfig.IsHardLocked = false;
            yield return StartCoroutine(WaitRoutine(0.2f));
            InstantiateTutorialWindow(tutorialWindowLootAmplifier);
        } else if (ShouldOpenTutorialWindowSensors()) {
            HasOpenedWindowSensors = true;
            InstantiateTutorialWindow(tutorialWindowSensors1);
        } else if (ShouldOpenTutorialWindowLootAccumulator()) {
            hasOpenedWindowLootAccumulator = true;
            yield return StartCoroutine(WaitRoutine(0.2f));
            InstantiateTutorialWindow(tutorialWindowLootAccumulator);
        } else if (ShouldOpenTutorialWindowTimeline()) {
            hasOpenedWindowTimeline = true;
            yield return StartCoroutine(WaitRoutine(0.3f));
            InstantiateTutorialWindow(tutorialWindowTimeline);
        } else if (ShouldOpenTutorialWindowDecelerate()) {
            hasOpenedWindowDecelerate = true;
            yield return StartCoroutine(WaitRoutine(0.3f));
            InstantiateTutorialWindow(tutorialWindowDecelerate1);
        } else if (ShouldOpenTutorialWindowChargeAccumulator()) {
            hasOpenedWindowChargeAccumulator = true;
            yield return StartCoroutine(WaitRoutine(0.6f));
            InstantiateTutorialWindow(tutorialWindowChargeAccumulator);
        } else if (ShouldMakeChronocatAvailableTarget()) {
            // Makes the chronocat targetable, when an enemy uses that config. No flag is set.
            Enemy chronocat = BasicManager<BattleManager>.instance.CurrentBattle.EnemySquad.Enemies().FirstOrDefault(x => x.EnemyConfiguration == _chronocat);
            if (chronocat != null)
                chronocat.InflictionConfig.CannotBeTargeted = false;
        } else if (ShouldOpenTutorialWindowBattleRating()) {
            hasOpenedWindowRating = true;
            yield return StartCoroutine(WaitRoutine(0.3f));
            InstantiateTutorialWindow(tutorialWindowRating);
        } else if (ShouldOpenTutorialWindowDischargeAccumulator()) {
            hasOpenedWindowDischargeAccumulator = true;
            yield return StartCoroutine(WaitRoutine(0.3f));
            InstantiateTutorialWindow(tutorialWindowDischargeAccumulator);
        } else if (ShouldOpenTutorialWindowLootPlasmaConverter()) {
            hasOpenedWindowPlasmaConverter = true;
            yield return StartCoroutine(WaitRoutine(0.3f));
            InstantiateTutorialWindow(tutorialWindowPlasmaConverter);
            (BasicManager<RunManager>.instance.currentRun.worldManager.CurrentChapter.naturalDisasters
            .Find(x => x.Code == "naturaldisaster-gravequilibrium")
            .TurnSystem.specificity as CombatantTurnSystemSpecificityNaturalDisaster)
            .dontCreateTurnAtTheBeginningOfCombat = false;
        } else if (ShouldOpenTutorialWindowBossShroom()) {
            hasOpenedWindowBossShroom = true;
            yield return StartCoroutine(WaitRoutine(0.3f));
            InstantiateTutorialWindow(tutorialWindowBossShroom);
        } else if (hasOpenedWindowGravEquilibrium is false && GravEquilibriumHits == 1) {
            hasOpenedWindowGravEquilibrium = true;
            InstantiateTutorialWindow(infoWindowGravEquilibrium);
        } else if (ShouldOpenTutorialWindowPlasma()) {
            hasOpenedWindowPlasma = true;
            yield return StartCoroutine(WaitRoutine(0.3f));
            InstantiateTutorialWindow(tutorialWindowPlasma);
        } else if (ShouldOpenTutorialWindowLootFactoryPotion()) {
            hasOpenedWindowLootFactoryPotion = true;
            yield return StartCoroutine(WaitRoutine(0.2f));
            InstantiateTutorialWindow(tutorialWindowLootFactoryPotion);
        }
    }
    #endregion

    /// <summary>
    /// Sets InitialPhasing to 1 for SlopperJohnson and to 7 for SlopperJackson when present. The
    /// boss-fight variant below uses 7 and 2. SlopperJohnson is dereferenced without a check, so
    /// that character must be in the squad.
    /// </summary>
    public void ModifyInitialTurnPhasingBeforeTimelineFight() {
        PlayerCharacterJohnson.TurnSystem.InitialPhasing = 1;
        if (PlayerCharacterJackson != null) {
            PlayerCharacterJackson.TurnSystem.InitialPhasing = 7;
        }
    } 

    public void ModifyInitialTurnPhasingBeforeBossFight() {
        PlayerCharacterJohnson.TurnSystem.InitialPhasing = 7;
        if (PlayerCharacterJackson != null) {
            PlayerCharacterJackson.TurnSystem.InitialPhasing = 2;
        }
    } 

    /// <summary>
    /// The prefab root must carry a TutorialSequence. Otherwise a null entry is recorded, which
    /// still counts toward IsTutorialWindowOpen and is skipped by OnDestroy.
    /// </summary>
    public void InstantiateTutorialWindow(GameObject windowPrefab) {
        GameObject window = Instantiate(windowPrefab);   
        openWindows.Add(window.GetComponent<TutorialSequence>());
    }
    
    /// <summary>
    /// Removes the window from openWindows if it is tracked and destroys its object either way. It
    /// then raises screenLayoutChanged and tutorialChanged so listeners can react.
    /// </summary>
    public void QuitSequence(TutorialSequence tutorialSequence) {
        if (openWindows.Contains(tutorialSequence)) {
            openWindows.Remove(tutorialSequence);
        }
        Destroy(tutorialSequence.gameObject);
        BasicManager<ScreenManager>.instance.screenLayoutChanged.Invoke();
        tutorialChanged.Invoke();
    }
    
    /// <summary>
    /// Unsubscribes only from managers that are still valid, then destroys every window still
    /// tracked and empties openWindows.
    /// </summary>
    public override void OnDestroy() {
        base.OnDestroy();
        if (BasicManager<WorldManager>.IsInstanceValid) {
            BasicManager<WorldManager>.instance.LevelChanged.RemoveListener(CheckForGravEquilibriumActivation);
            BasicManager<WorldManager>.instance.LevelChanged.RemoveListener(CheckForModificationOfInitialTurnPhasingForBossfight);
        }
        if (BasicManager<HookManager>.IsInstanceValid) {
            BasicManager<HookManager>.instance.beforeInfliction.RemoveListener(CheckForTutorialWindowOpen);
        }

        foreach (var item in openWindows) {
            if (item != null) Destroy(item.gameObject);
        }
        openWindows.Clear();
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so the delay stretches when Time.timeScale is lowered.
    /// Afterwards it keeps waiting frame by frame while the settings screen is enabled. For
    /// example, WaitRoutine(0.3f) with the settings open at 0.3 s returns only once they close.
    /// </summary>
    private IEnumerator WaitRoutine(float seconds) {
        yield return new WaitForSeconds(seconds);
        while (SettingsScreen.instance && SettingsScreen.instance.enabled) {
            yield return null;
        }
    }
}
