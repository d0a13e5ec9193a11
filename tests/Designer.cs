using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The shared test helper: plays the designer's part. It starts the main scene through the host and builds
/// the designer's objects (prefabs, configurations, scene controls) in code, with their serialized fields
/// set as the inspector would, holding them under Resources paths where the game loads them.
/// </summary>
public static class Designer
{
    // ---- scene ----

    /// <summary>
    /// A fresh data folder, the main scene from the host, and its first frame. The designer's part,
    /// when given, is played on the main root before it wakes (see ProgramHost.Setup).
    /// </summary>
    public static GameObject NewScene(System.Action<GameObject> designer = null)
    {
        Environment.SetEnvironmentVariable("PROGRAM_DATA_PATH", Path.Combine(Path.GetTempPath(), "program-test-" + Guid.NewGuid()));
        GameObject root = ProgramHost.Setup(designer);
        Step();
        return root;
    }

    /// <summary>Steps the engine loop the given number of frames.</summary>
    public static void Step(int frames = 1)
    {
        for (int i = 0; i < frames; i++)
        {
            EngineLoop.Step(ProgramHost.FrameTime);
        }
    }

    // ---- runs, levels and chapters ----

    /// <summary>The designer's objects for runs that a test reads back or changes.</summary>
    public class RunDesign
    {
        public DifficultyConfiguration Difficulty;
        public GameCycle Cycle;
        public GameObject RunPrefab;
        public PlayerCharacterConfiguration Character1, Character2;
        public List<ChapterConfig> Chapters = new List<ChapterConfig>();
        public UnityEngine.UI.Button StartButton;
    }

    /// <summary>The code of the happening that RunContent puts on happening levels: no specificity, left by its exit button.</summary>
    public const string PlainHappening = "happening-plain";

    /// <summary>Sets a serialized field as the inspector does: a private one or an auto-property's.</summary>
    public static void Set(object target, string field, object value)
    {
        Field(target, field).SetValue(target, value);
    }

    /// <summary>A serialized field's value as the inspector shows it (e.g. a private list to fill).</summary>
    public static T Get<T>(object target, string field)
    {
        return (T)Field(target, field).GetValue(target);
    }

    private static FieldInfo Field(object target, string field)
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo info = t.GetField(field, Fields) ?? t.GetField("<" + field + ">k__BackingField", Fields);
            if (info != null)
            {
                return info;
            }
        }
        throw new ArgumentException("No field " + field + " on " + target.GetType());
    }

    /// <summary>A component on a new child of the parent (placed first, so nothing wakes under an inactive prefab).</summary>
    public static T Child<T>(GameObject parent, string name = null) where T : Component
    {
        var child = new GameObject(name ?? typeof(T).Name);
        child.transform.SetParent(parent.transform, false);
        return child.AddComponent<T>();
    }

    /// <summary>
    /// The entity's representation config (made on first use) with a visual of the given type on a
    /// child, holding an animator where it has one.
    /// </summary>
    public static T Represent<T>(Basic entity) where T : BasicVisual
    {
        RepresentationConfig representation = entity.GetComponent<RepresentationConfig>();
        if (representation == null)
        {
            representation = entity.gameObject.AddComponent<RepresentationConfig>();
            Set(representation, "_entity", entity);
            Set(entity, "representationConfig", representation);
        }
        T visual = Child<T>(entity.gameObject, typeof(T).Name);
        Set(visual, "representationConfig", representation);
        if (visual.GetType().GetField("animator", BindingFlags.Instance | BindingFlags.NonPublic) != null)
        {
            Set(visual, "animator", visual.gameObject.AddComponent<Animator>());
        }
        representation.Representations.Add(visual);
        return visual;
    }

    /// <summary>A configuration component beside the entity, pointing at it.</summary>
    public static T Config<T>(Basic entity) where T : BasicConfig
    {
        T config = entity.gameObject.AddComponent<T>();
        Set(config, "_entity", entity);
        return config;
    }

    /// <summary>An inactive root to build a prefab on; AsPrefab makes it the asset.</summary>
    private static GameObject PrefabRoot(string name)
    {
        var root = new GameObject(name);
        root.SetActive(false);
        return root;
    }

    /// <summary>A main scene with the run designer's content (see RunContent).</summary>
    public static RunDesign NewRunScene(params Type[] levels)
    {
        RunDesign design = null;
        NewScene(root => design = RunContent(root, levels));
        return design;
    }

    /// <summary>
    /// The designer's part for runs, played on the main root before it wakes (combine it with more in
    /// one NewScene callback): full content scope, one difficulty, one game cycle, two player
    /// characters with their selectors and previews, the plasma converter module, a plain happening
    /// (PlainHappening), two chapters whose main tracks hold levels with the given content kinds
    /// (LevelContent types, a happening taking the plain one; null: a slot left for the chapter's
    /// generation to fill with a battle; none given: two happenings), the level and line prefabs,
    /// the run prefabs (two chapters, battleground, tutorial with its TutorialManager) with one act
    /// of two chapters and a camp, the loading screen scene, the screen message prefab and the
    /// difficulty screen.
    /// </summary>
    public static RunDesign RunContent(GameObject root, params Type[] levels)
    {
        return RunContent(root, null, levels);
    }

    /// <summary>As RunContent, each player character prefab also given the parts the caller adds before it becomes the asset (e.g. a combatant's, see Combatant).</summary>
    public static RunDesign RunContent(GameObject root, System.Action<PlayerCharacter> characterParts, params Type[] levels)
    {
        var design = new RunDesign();
        ScopeManager scope = root.GetComponent<ScopeManager>();
        Set(scope.GameScopeConfiguration, "ContentScope", ContentScope.Full);
        Set(scope.GameScopeConfiguration, "UnlockMode", UnlockMode.AllUnlocked);
        design.Difficulty = ScriptableObject.CreateInstance<DifficultyConfiguration>();
        design.Difficulty.description = DifficultySettingDescription.normal;
        design.Difficulty.baseStartingDifficulty = 2;
        root.GetComponent<DifficultyManager>().DifficultyConfigurations.Add(design.Difficulty);
        design.Cycle = Child<GameCycle>(root, "cycle");
        design.Cycle.CycleData = ScriptableObject.CreateInstance<GameCycleData>();
        design.Cycle.CycleData.SuccessfulRunsToUnlock = 1;
        root.GetComponent<ProgressionManager>().Cycles.Add(design.Cycle);
        design.Character1 = PlayerCharacterAsset(root, "character-one", characterParts);
        design.Character2 = PlayerCharacterAsset(root, "character-two", characterParts);
        PlayerCharacterSelectionManager selection = root.GetComponent<PlayerCharacterSelectionManager>();
        Set(selection, "_preview1", Preview(root, design.Character1));
        Set(selection, "_preview2", Preview(root, design.Character2));
        ModuleAsset("module-effectorplasmaconverter-standard", new DataObjectModuleTrading { belongsToPlayer = true });
        levels = levels.Length == 0 ? new[] { typeof(LevelContentHappening), typeof(LevelContentHappening) } : levels;
        GameObject happening = PrefabRoot(PlainHappening);
        happening.AddComponent<Happening>().Code = PlainHappening;
        Get<List<GameObject>>(root.GetComponent<LevelContentFactory>(), "happeningPrefabs").Add(happening.AsPrefab());
        design.Chapters.Add(ChapterAsset(root, "chapter-one", 1, levels));
        design.Chapters.Add(ChapterAsset(root, "chapter-two", 2, levels));
        root.GetComponent<LevelFactory>().levelPrefab = LevelPrefab().AsPrefab();
        GameObject line = PrefabRoot("line");
        Set(line.AddComponent<LevelConnectionLine>(), "_lineRenderer", line.AddComponent<LineRenderer>());
        root.GetComponent<WorldGenerationManager>().levelUIConnectionPrefab = line.AsPrefab();
        RunManager runManager = root.GetComponent<RunManager>();
        runManager.runPrefabTwoChapters = design.RunPrefab = RunPrefab().AsPrefab();
        runManager.runPrefabBattleground = RunPrefab().AsPrefab();
        GameObject tutorial = RunPrefab();
        tutorial.AddComponent<TutorialManager>();
        runManager.runPrefabTutorial = tutorial.AsPrefab();
        GameObject loading = PrefabRoot("LoadingScreen");
        Set(loading.AddComponent<LoadingScreenController>(), "_fadeCanvasGroup", loading.AddComponent<CanvasGroup>());
        Set(loading.GetComponent<LoadingScreenController>(), "_loadingScreen", Child<Transform>(loading, "screen").gameObject);
        UnityEngine.SceneManagement.SceneManager.AddContent("LoadingScreen", loading.AsPrefab());
        LevelScreen levelScreen = root.GetComponent<ScreenManager>().levelScreen;
        levelScreen.chapterLayoutGroup = Child<UnityEngine.UI.VerticalLayoutGroup>(levelScreen.gameObject, "chapters");
        levelScreen.actRiderLayoutGroup = Child<UnityEngine.UI.VerticalLayoutGroup>(levelScreen.gameObject, "act riders");
        GameObject message = PrefabRoot("screen message");
        message.AddComponent<MessageUIScreen>();
        Set(root.GetComponent<MessagingManager>(), "_prefabMessageScreen", message.AsPrefab());
        DifficultyScreen difficultyScreen = Child<DifficultyScreen>(root, "difficulty screen");
        Set(difficultyScreen, "_startButton", design.StartButton = Child<UnityEngine.UI.Button>(difficultyScreen.gameObject, "start"));
        Set(difficultyScreen, "_backButton", Child<UnityEngine.UI.Button>(difficultyScreen.gameObject, "back"));
        return design;
    }

    /// <summary>The game started again on the same data folder (a new play session) with the run designer's content, and its first frame.</summary>
    public static RunDesign RestartRunScene(params Type[] levels)
    {
        RunDesign design = null;
        ProgramHost.Setup(root => design = RunContent(root, levels));
        Step();
        return design;
    }

    /// <summary>
    /// A designer's run plan resource ("tutorial", "battleground"): the run written with the game's own
    /// run serialisation, standing on the level with the given unique ID (e.g. "0.1.M.0").
    /// </summary>
    public static TextAsset RunPlan(Run run, string currentLevelID)
    {
        var plan = (DataObjectRun)run.ToDataObject(new DataObjectRun());
        plan.world.currentLevelID = currentLevelID;
        return new TextAsset(plan.Serialize().OuterXml);
    }

    /// <summary>Clicks the difficulty screen's start, as the player does, and steps until the run has begun and the loading screen is gone.</summary>
    public static Run StartNewRun(RunDesign design)
    {
        design.StartButton.onClick.Invoke();
        StepUntil(() => BasicManager<RunManager>.instance.currentRun != null && !LoadingScreenShown());
        return BasicManager<RunManager>.instance.currentRun;
    }

    /// <summary>Steps frames until the condition holds (at most the given number of frames).</summary>
    public static void StepUntil(Func<bool> done, int maxFrames = 1200)
    {
        for (int i = 0; i < maxFrames && !done(); i++)
        {
            Step();
        }
    }

    /// <summary>Whether the loading screen's overlay is up.</summary>
    public static bool LoadingScreenShown()
    {
        return LoadingScreenController.Instance != null && Get<GameObject>(LoadingScreenController.Instance, "_loadingScreen").activeSelf;
    }

    /// <summary>A player character: configuration, data and prefab under Resources, and its selector on the selection screen.</summary>
    private static PlayerCharacterConfiguration PlayerCharacterAsset(GameObject root, string code, System.Action<PlayerCharacter> characterParts)
    {
        var configuration = ScriptableObject.CreateInstance<PlayerCharacterConfiguration>();
        configuration.name = code;
        var data = new DataObjectPlayerCharacter { code = code };
        data.sockets.Add(new DataObjectSocketModule { id = 0 });
        Resources.Add("playercharacters/data/" + code, new TextAsset(data.Serialize().OuterXml));
        GameObject prefab = PrefabRoot(code);
        PlayerCharacter character = prefab.AddComponent<PlayerCharacter>();
        Set(character, "_configuration", configuration);
        Set(character, "hpConfig", Config<HPConfig>(character));
        Set(character, "chargeConfig", Config<GravitonChargeConfig>(character));
        Charge charge = Child<Charge>(prefab, "charge");
        charge.value = charge.gameObject.AddComponent<ValueObject>();
        Set(character.ChargeConfig, "charge", charge);
        Set(character, "_turnSystem", Config<CombatantTurnSystem>(character));
        Set(character, "_statusEffectBucket", Config<StatusEffectBucket>(character));
        character.HPConfig.baseMaxHP = prefab.AddComponent<ValueObject>();
        Set(character.HPConfig.baseMaxHP, "value", 10);
        character.HPConfig.maxHP = 10;
        Set(character, "_moduleRack", Rack(prefab, 1));
        characterParts?.Invoke(character);
        Resources.Add("playercharacters/prefabs/" + code, prefab.AsPrefab());
        SelectionScreenSelector selector = Child<SelectionScreenSelector>(root, "selector " + code);
        Set(selector, "_representedCharacter", configuration);
        Get<List<SelectionScreenSelector>>(root.GetComponent<PlayerCharacterSelectionManager>(), "_characterSelectors").Add(selector);
        return configuration;
    }

    /// <summary>A selection screen preview showing the character (left unwoken: only its choice is read).</summary>
    private static SelectionScreenCharacterPreview Preview(GameObject root, PlayerCharacterConfiguration character)
    {
        GameObject holder = new GameObject("preview " + character.name);
        holder.SetActive(false);
        holder.transform.SetParent(root.transform, false);
        SelectionScreenCharacterPreview preview = holder.AddComponent<SelectionScreenCharacterPreview>();
        preview.Character = character;
        return preview;
    }

    /// <summary>A module rack with the given number of sockets on a child of the owner (see the racks section); a player character's allows wiring.</summary>
    private static ModuleRack Rack(GameObject owner, int sockets)
    {
        return Rack("rack", sockets, owner.GetComponent<PlayerCharacter>() != null, owner.GetComponent<IHasModuleRack>() as MonoBehaviour, owner);
    }

    /// <summary>A module's data (with its trading data, when given), configuration and prefab under Resources by file name.</summary>
    private static void ModuleAsset(string fileName, DataObjectModuleTrading trading = null)
    {
        var data = new DataObjectModule { fileName = fileName, TradingConfig = trading };
        Resources.Add("modules/data/" + fileName, new TextAsset(data.Serialize().OuterXml) { name = fileName });
        var configuration = ScriptableObject.CreateInstance<ModuleConfiguration>();
        configuration.name = fileName;
        Resources.Add("modules/configurations/" + fileName, configuration);
        GameObject prefab = PrefabRoot(fileName);
        Module module = prefab.AddComponent<Module>();
        module.Configuration = configuration;
        Set(module, "_socketPlacement", Config<ModuleSocketPlacement>(module));
        Set(module, "_representationConfig", Config<RepresentationConfig>(module));
        Set(module, "_moduleTrading", Config<ModuleTrading>(module));
        Set(module, "_moduleDurability", Config<ModuleDurability>(module));
        Set(module, "_statusEffectBucket", Config<StatusEffectBucket>(module));
        module.modificationConfig = Config<ModuleModificationConfig>(module);
        module.modificationConfig.modificationValue = prefab.AddComponent<ValueObject>();
        module.inputJackConfig = Config<ModuleInputJackConfig>(module);
        module.outputJackConfig = Config<ModuleOutputJackConfig>(module);
        module.ModuleWiring = prefab.AddComponent<ModuleWiring>();
        Set(module.ModuleWiring, "_module", module);
        Resources.Add("modules/prefabs/" + fileName, prefab.AsPrefab());
    }

    /// <summary>A level with its representation and sounds.</summary>
    private static GameObject LevelPrefab(GameObject parent = null)
    {
        GameObject level = parent == null ? PrefabRoot("level") : Child<Transform>(parent, "level").gameObject;
        Level component = level.AddComponent<Level>();
        Represent<LevelUI>(component);
        Set(component, "soundConfig", level.AddComponent<FMODSoundConfig>());
        return level;
    }

    /// <summary>Content of the given kind on the level, each pointing at the other.</summary>
    private static LevelContent Content(Level level, Type kind)
    {
        var content = (LevelContent)level.gameObject.AddComponent(kind);
        content.Level = level;
        Set(level, "_content", content);
        return content;
    }

    /// <summary>
    /// A chapter's configuration under Resources (spawning as the given chapter of the full scope) and
    /// its prefab: camp and last level, and a main track whose slots hold levels with the given content.
    /// </summary>
    private static ChapterConfig ChapterAsset(GameObject root, string code, int chapterID, Type[] levels)
    {
        var configuration = ScriptableObject.CreateInstance<ChapterConfig>();
        configuration.name = code;
        configuration.code = code;
        configuration.spawnChances.Add(new ChapterSpawnChance { chapter = chapterID, scope = ContentScope.Full, chance = 1 });
        Resources.Add("chapters/" + code, configuration);
        GameObject prefab = PrefabRoot(code);
        Chapter chapter = prefab.AddComponent<Chapter>();
        chapter.Code = code;
        chapter.backdrop = new Scene("backdrop-" + code, SceneType.chapterBackdrop);
        ChapterUILevelScreen chapterUI = Represent<ChapterUILevelScreen>(chapter);
        chapterUI.layoutGroupMainTrack = Child<UnityEngine.UI.VerticalLayoutGroup>(chapterUI.gameObject, "main track");
        ChapterLayoutController layout = chapter.layoutController = prefab.AddComponent<ChapterLayoutController>();
        Set(layout, "chapter", chapter);
        layout.comingFromCamp = LevelPrefab(prefab).GetComponent<Level>();
        layout.comingFromCamp.Chapter = chapter;
        Content(layout.comingFromCamp, typeof(LevelContentReturnFromCamp));
        layout.LastLevel = LevelPrefab(prefab).GetComponent<Level>();
        layout.LastLevel.ID = levels.Length;
        ChapterTrackMain track = layout.mainTrack = Child<ChapterTrackMain>(prefab, "main track");
        track.chapter = chapter;
        track.Code = "M";
        for (int i = 0; i < levels.Length; i++)
        {
            ChapterTrackLevelSlotUI slot = Child<ChapterTrackLevelSlotUI>(track.gameObject, "slot " + i);
            slot.ID = i;
            slot.chapter = chapter;
            slot.track = track;
            track.slots.Add(slot);
            if (levels[i] == null)
            {
                continue;
            }
            Level level = slot.level = LevelPrefab(track.gameObject).GetComponent<Level>();
            level.ID = i;
            level.Chapter = chapter;
            level.Track = track;
            level.LevelSlot = slot;
            LevelContent content = Content(level, levels[i]);
            if (content is LevelContentHappening)
            {
                content.code = PlainHappening;
            }
        }
        root.GetComponent<ChapterFactory>().chapterPrefabs.Add(prefab.AsPrefab());
        return configuration;
    }

    /// <summary>The run prefab: squad, backpack with two sockets, economy, timer, trash bin and a world of one act with two chapters.</summary>
    private static GameObject RunPrefab()
    {
        GameObject prefab = PrefabRoot("run");
        Run run = prefab.AddComponent<Run>();
        run.playerSquad = prefab.AddComponent<PlayerSquad>();
        run.economy = prefab.AddComponent<EconomyManager>();
        run.timer = prefab.AddComponent<RunTimer>();
        run.backpack = Child<Backpack>(prefab, "backpack");
        Set(run.backpack, "_moduleRack", Rack(run.backpack.gameObject, 2));
        run.trashBin = Rack(prefab, 1);
        run.camp = Child<Camp>(prefab, "camp");
        run.worldManager = prefab.AddComponent<WorldManager>();
        Act act = Child<Act>(prefab, "act");
        act.ID = 0;
        act.Code = "act-one";
        act.chaptersPerAct = 2;
        act.lockConfig = Config<ActLockConfig>(act);
        Represent<ActRider>(act);
        run.worldManager.Acts.Add(act);
        return prefab;
    }

    // ---- battles: characters, enemies, abilities ----

    /// <summary>
    /// The battle's parts as the main scene and the project hold them, played on the main root
    /// before it wakes: the battle screen's UI camera and canvas (message bar, timeline UI), the
    /// infliction marker and world message prefabs, the battle content prefab (turn system, rating,
    /// loot config), the battle sequence prefab, the timeline with its time step prefab and its 14
    /// time steps (each with its global threat config), and the enemy squad prefab.
    /// </summary>
    public static void BattleParts(GameObject root)
    {
        BattleScreen battleScreen = root.GetComponent<ScreenManager>().battleScreen;
        battleScreen.uiCamera = Child<Camera>(battleScreen.gameObject, "ui camera");
        BattleScreenCanvas canvas = Child<BattleScreenCanvas>(battleScreen.gameObject, "canvas");
        battleScreen.screenHalfCanvas = canvas;
        canvas.messageBar = Child<MessageBarUI>(canvas.gameObject, "message bar");
        canvas.timelineManager = Child<TimelineUI>(canvas.gameObject, "timeline");
        canvas.timelineManager.layoutGroupTimelines = Child<UnityEngine.UI.VerticalLayoutGroup>(canvas.timelineManager.gameObject, "timelines");
        GameObject marker = PrefabRoot("infliction marker");
        InflictionMarker inflictionMarker = marker.AddComponent<InflictionMarker>();
        inflictionMarker.display = marker.AddComponent<TMPro.TextMeshProUGUI>();
        Set(inflictionMarker, "_shadow", Child<TMPro.TextMeshProUGUI>(marker, "shadow"));
        Set(inflictionMarker, "_lifeTime", 1f);
        Set(battleScreen, "_inflictionMarkerPrefab", marker.AsPrefab());
        WorldMessages(root);
        BattleManager battleManager = root.GetComponent<BattleManager>();
        GameObject battle = PrefabRoot("battle");
        LevelContentBattle content = battle.AddComponent<LevelContentBattle>();
        content.TurnSystem = battle.AddComponent<BattleTurnSystem>();
        Set(content.TurnSystem, "_battle", content);
        content.rating = battle.AddComponent<BattleRating>();
        content.rating.battle = content;
        content.rating.enabled = false;
        content.lootConfig = battle.AddComponent<BattleLootConfig>();
        Set(content.lootConfig, "_battle", content);
        battleManager.battlePrefab = battle.AsPrefab();
        GameObject sequence = PrefabRoot("battle sequence");
        sequence.AddComponent<BattleSequence>();
        battleManager.battleSequencePrefab = sequence.AsPrefab();
        GameObject timeStep = PrefabRoot("time step");
        timeStep.AddComponent<BattleTimeStepSequence>();
        battleManager.timeline = Child<Timeline>(root, "timeline");
        battleManager.timeline.battleTimeStepSequencePrefab = timeStep.AsPrefab();
        for (int i = 0; i < 14; i++)
        {
            TimeStep step = Child<TimeStep>(battleManager.timeline.gameObject, "time step " + i);
            step.timeline = battleManager.timeline;
            step.timeDifference = i;
            step.globalThreatConfig = step.gameObject.AddComponent<TimeStepGlobalThreatConfig>();
            step.globalThreatConfig.timeStep = step;
            battleManager.timeline.timeSteps.Add(step);
        }
        GameObject squad = PrefabRoot("enemy squad");
        squad.AddComponent<EnemySquad>();
        root.GetComponent<EnemyFactory>().enemySquadPrefab = squad.AsPrefab();
    }

    /// <summary>
    /// A battle's reward as the designer bakes it into the battle prefab's loot config: for each
    /// grade, the given modules (by file name, common) offered for the chapter's treasure class. And
    /// the loot selection screen: its prefab (sequence, sounds, a loot socket for each module, with its figure
    /// and locks, the rack's figure, animations) and the right event screen's root it is shown on.
    /// </summary>
    public static void BattleLoot(GameObject root, params string[] moduleFileNames)
    {
        BattleLootConfig lootConfig = root.GetComponent<BattleManager>().battlePrefab.GetComponent<BattleLootConfig>();
        foreach (LootGrade grade in new[] { LootGrade.special, LootGrade.gold, LootGrade.silver, LootGrade.bronze })
        {
            var loot = new DataObjectLootSelection(grade, 1);
            foreach (string fileName in moduleFileNames)
            {
                loot.ModuleData.Add(new DataObjectModule { fileName = fileName, TradingConfig = new DataObjectModuleTrading { treasureClass = 1 } });
            }
            Get<List<DataObjectLootSelection>>(lootConfig, "_lootData").Add(loot);
        }
        ScreenHalfEvent eventScreen = root.GetComponent<ScreenManager>().eventScreenRight;
        Set(eventScreen, "EventRoot", Child<Transform>(eventScreen.gameObject, "event root").gameObject);
        GameObject prefab = PrefabRoot("loot selection");
        LootSelection selection = prefab.AddComponent<LootSelection>();
        Set(selection, "RepresentationConfig", Config<RepresentationConfig>(selection));
        Set(selection, "SoundConfig", prefab.AddComponent<FMODSoundConfig>());
        LootSelectionSequence sequence = Child<LootSelectionSequence>(prefab, "loot sequence");
        sequence.LootSelection = selection;
        Set(selection, "LootSequence", sequence);
        selection.Animations = prefab.AddComponent<LootSelectionAnimations>();
        Set(selection.Animations, "_lootSelection", selection);
        ModuleRack rack = Rack(prefab, moduleFileNames.Length);
        Set(rack, "rackOwner", selection);
        Set(selection, "ModuleRack", rack);
        ModuleRackPhysicalRepresentationLootSelection rackFigure = Represent<ModuleRackPhysicalRepresentationLootSelection>(selection);
        Set(rackFigure, "moduleRack", rack);
        Set(rackFigure, "LootSelection", selection);
        foreach (SocketModule socket in rack.Sockets)
        {
            Set(socket, "fMODSoundConfig", socket.gameObject.AddComponent<FMODSoundConfig>());
            SocketModuleRepresentationPhysical socketFigure = Represent<SocketModuleRepresentationPhysical>(socket);
            SocketModuleRepresentationPhysicalSpecificityLoot locks = socketFigure.gameObject.AddComponent<SocketModuleRepresentationPhysicalSpecificityLoot>();
            locks.socketModuleRepresentationPhysical = socketFigure;
            Set(locks, "LocksAndChains", Child<Canvas>(socketFigure.gameObject, "locks and chains"));
            socketFigure.specificity = locks;
            rackFigure.sockets.Add(socketFigure);
        }
        Set(root.GetComponent<LootFactory>(), "lootSelectionPrefab", prefab.AsPrefab());
    }

    /// <summary>The character's configuration component held in the given field, made when the prefab has none yet.</summary>
    private static T Part<T>(Character character, string field) where T : BasicConfig
    {
        T part = Get<T>(character, field);
        if (part == null)
        {
            part = Config<T>(character);
            Set(character, field, part);
        }
        return part;
    }

    /// <summary>
    /// What a combatant's prefab holds, added to a character prefab that is still being built (the
    /// parts it already has are kept): representation, HP (the given maximum where it has none)
    /// with a death action, charge, infliction, status effects, AI, an ability bucket, a turn system
    /// (initial phasing, turn and turn graphics prefabs, projection, its timeline row of 14
    /// segments, whose deceleration threat icon shows the time step's global deceleration) and its
    /// figure on the battle screen with a health bar. A module rack gets its wiring config.
    /// </summary>
    public static void Combatant(Character character, int maxHP, int initialPhasing)
    {
        GameObject prefab = character.gameObject;
        RepresentationConfig representation = Part<RepresentationConfig>(character, "representationConfig");
        Part<GravitonChargeConfig>(character, "chargeConfig");
        Part<InflictionConfig>(character, "inflictionConfig");
        Part<StatusEffectBucket>(character, "_statusEffectBucket");
        character.aiConfig = Config<CombatantAIConfig>(character);
        character.abilityConfig = Config<CombatantAbilityBucket>(character);
        HPConfig hp = Part<HPConfig>(character, "hpConfig");
        if (hp.baseMaxHP == null)
        {
            hp.baseMaxHP = prefab.AddComponent<ValueObject>();
            Set(hp.baseMaxHP, "value", maxHP);
            hp.maxHP = maxHP;
        }
        hp.deathAction = Child<Action>(prefab, "death");
        ActionElementCharacterDeath dying = hp.deathAction.gameObject.AddComponent<ActionElementCharacterDeath>();
        dying.hPConfig = hp;
        hp.deathAction.ActionElements.Add(dying);

        TurnSystem(character, Part<CombatantTurnSystem>(character, "_turnSystem"), representation, initialPhasing, typeof(CombatantTurnSystemSpecificity));

        ActorRepresentationPhysical figure = Represent<ActorRepresentationPhysical>(character);
        figure.worldMessageAnchor = Child<Transform>(figure.gameObject, "world message anchor");
        figure.healthBar = Child<HealthBarPhysical>(figure.gameObject, "health bar");
        Set(figure.healthBar, "_superordinateRepresentation", figure);
        Set(figure.healthBar, "animator", figure.healthBar.gameObject.AddComponent<Animator>());
        figure.healthBar.layoutGroup = Child<Transform>(figure.healthBar.gameObject, "bits");
        GameObject bit = PrefabRoot("health bar bit");
        Set(bit.AddComponent<HealthBarBit>(), "animator", bit.AddComponent<Animator>());
        figure.healthBar.healthBarBitPrefab = bit.AsPrefab();
    }

    /// <summary>
    /// A combatant's turn system on its prefab, with a specificity of the given type: initial phasing
    /// without a random bonus, exhaustion, turn and turn graphics prefabs, projection and its
    /// timeline row of 14 segments.
    /// </summary>
    private static void TurnSystem(Basic combatant, CombatantTurnSystem turnSystem, RepresentationConfig representation, int initialPhasing, Type specificity)
    {
        turnSystem.InitialPhasing = initialPhasing;
        turnSystem.DontRandomizeInitialPhasing = true;
        turnSystem.basicExhaustion = Config<ExhaustionConfig>(combatant);
        turnSystem.specificity = (CombatantTurnSystemSpecificity)combatant.gameObject.AddComponent(specificity);
        turnSystem.specificity.turnSystem = turnSystem;
        GameObject turn = PrefabRoot("turn");
        BattleTurn battleTurn = turn.AddComponent<BattleTurn>();
        battleTurn.AbilityProjection = turn.AddComponent<BattleTurnAbilityProjection>();
        Set(battleTurn.AbilityProjection, "_battleTurn", battleTurn);
        battleTurn.turnOrderConfig = turn.AddComponent<BattleTurnTurnOrderConfig>();
        battleTurn.turnOrderConfig.battleTurn = battleTurn;
        turnSystem.turnPrefab = turn.AsPrefab();
        turnSystem.turnGraphicsPrefab = TurnGraphicsPrefab();
        turnSystem.projectionConfig = combatant.gameObject.AddComponent<CombatantTurnProjection>();
        Set(turnSystem.projectionConfig, "_turnSystem", turnSystem);
        TimelineCombatant row = Child<TimelineCombatant>(combatant.gameObject, "timeline row");
        Set(row, "representationConfig", representation);
        representation.Representations.Add(row);
        for (int i = 0; i < 14; i++)
        {
            TimelineSegmentCombatant segment = Child<TimelineSegmentCombatant>(row.gameObject, "segment " + i);
            segment.timeline = row;
            segment.timeDifference = i;
            segment.threatEvaluatorDamage = Child<BasicIcon>(segment.gameObject, "damage threat");
            segment.threatEvaluatorDeceleration = Child<BasicIcon>(segment.gameObject, "deceleration threat");
            segment.threatEvaluatorDeceleration.image = segment.threatEvaluatorDeceleration.gameObject.AddComponent<UnityEngine.UI.Image>();
            var deceleration = segment.threatEvaluatorDeceleration.gameObject.AddComponent<TimelineSegmentCombatantUIHasGlobalDeceleration>();
            Set(deceleration, "_segment", segment);
            Set(deceleration, "_icon", segment.threatEvaluatorDeceleration);
            segment.threatEvaluatorDeceleration.Specificity = deceleration;
            segment.threatEvaluatorPlasmaDissipation = Child<BasicIcon>(segment.gameObject, "plasma threat");
            row.segments.Add(segment);
        }
        Set(turnSystem, "timeline", row);
    }

    /// <summary>The stasis status effect that the timeline's turn icons look for.</summary>
    private static StatusEffectConfig _stasis;

    /// <summary>A turn's graphics: the turn marker with its projection and stasis icons and its coloured cursor.</summary>
    private static GameObject TurnGraphicsPrefab()
    {
        if (_stasis == null)
        {
            _stasis = ScriptableObject.CreateInstance<StatusEffectConfig>();
            _stasis.name = "status-stasis";
        }
        GameObject graphics = PrefabRoot("turn graphics");
        TurnUI turnUI = graphics.AddComponent<TurnUI>();
        BasicIcon projection = Child<BasicIcon>(graphics, "projection");
        projection.image = projection.gameObject.AddComponent<UnityEngine.UI.Image>();
        turnUI.projectionIcon = projection.gameObject.AddComponent<TurnUIIconProjection>();
        Set(turnUI.projectionIcon, "_icon", projection);
        Set(turnUI.projectionIcon, "_superordinateRepresentation", turnUI);
        BasicIcon stasis = Child<BasicIcon>(graphics, "stasis");
        stasis.image = stasis.gameObject.AddComponent<UnityEngine.UI.Image>();
        turnUI.stasisIcon = stasis.gameObject.AddComponent<TurnUIIconProjectionStasis>();
        Set(turnUI.stasisIcon, "_icon", stasis);
        Set(turnUI.stasisIcon, "_superordinateRepresentation", turnUI);
        Set(turnUI.stasisIcon, "_statusEffectStasis", _stasis);
        turnUI.ColoredCursor = Child<TimelineEventBattleEntityTurnUICursor>(graphics, "cursor");
        turnUI.ColoredCursor.image = turnUI.ColoredCursor.gameObject.AddComponent<UnityEngine.UI.Image>();
        Set(turnUI.ColoredCursor, "_superordinateRepresentation", turnUI);
        Set(turnUI.ColoredCursor, "_statusEffectStasis", _stasis);
        return graphics.AsPrefab();
    }

    /// <summary>
    /// A special ability on a child of the character that deals the given damage to one combatant
    /// chosen through a target query (QueryTargetCombatant); with rivalsOnly the query offers only
    /// the rival squad.
    /// </summary>
    public static SpecialAbility SpecialDamageAbility(Character character, string code, int damage, bool rivalsOnly)
    {
        SpecialAbility special = Child<SpecialAbility>(character.gameObject, code);
        special.Code = code;
        special.owner = character;
        Ability ability = special.gameObject.AddComponent<Ability>();
        Set(ability, "_abilityCarrier", special);
        ability.baseWeight = 1;
        Set(special, "_ability", ability);
        ActionBucket bucket = Config<ActionBucket>(ability);
        Set(ability, "_actionBucket", bucket);
        Action action = Child<Action>(special.gameObject, "action");
        action.actionBucket = bucket;
        action.rackObjectReference = special;
        bucket.actions.Add(action);
        TargetQueryElementCombatants query = Child<TargetQueryElementCombatants>(action.gameObject, "target");
        Set(query, "_action", action);
        if (rivalsOnly)
        {
            ConditionSquad rivals = query.gameObject.AddComponent<ConditionSquad>();
            rivals.targetQuerySource = query;
            rivals.squad = SquadChoice.enemySquad;
            Get<List<Condition>>(query, "_targetingConditions").Add(rivals);
        }
        InflictionGroupSource group = Child<InflictionGroupSource>(action.gameObject, "damage");
        Set(group, "_action", action);
        group.targetSource = query;
        InflictionSourceCharge source = group.gameObject.AddComponent<InflictionSourceCharge>();
        Set(source, "_action", action);
        Set(source, "type", InflictionChargeType.damage);
        ValueObject value = group.gameObject.AddComponent<ValueObject>();
        Set(value, "value", damage);
        source.chargeReference = value;
        group.inflictionSources.Add(source);
        action.ActionElements.Add(query);
        action.ActionElements.Add(group);
        character.abilityConfig.specialAbilities.Add(special);
        return special;
    }

    /// <summary>
    /// A wound step at the end of the special ability's action, on the given HP, as the designer
    /// sets it in the inspector (the action queues it without charge or duration).
    /// </summary>
    public static ActionElementWound Wound(SpecialAbility special, HPConfig hp)
    {
        Action action = special.Ability.ActionBucket.actions.Single();
        ActionElementWound wound = action.gameObject.AddComponent<ActionElementWound>();
        wound.hPConfig = hp;
        action.ActionElements.Add(wound);
        return wound;
    }

    /// <summary>
    /// A max HP setter step at the end of the special ability's action, setting the given HP's
    /// maximum to the given value.
    /// </summary>
    public static void MaxHPSetter(SpecialAbility special, HPConfig hp, int maxHP)
    {
        Action action = special.Ability.ActionBucket.actions.Single();
        ActionElementMaxHPSetter setter = action.gameObject.AddComponent<ActionElementMaxHPSetter>();
        ReferenceConfigEntity target = action.gameObject.AddComponent<ReferenceConfigEntity>();
        target.config = hp;
        setter.targetReference = target;
        ValueObject value = action.gameObject.AddComponent<ValueObject>();
        Set(value, "value", maxHP);
        setter.chargeReference = value;
        action.ActionElements.Add(setter);
    }

    /// <summary>
    /// An enemy whose one ability damages a rival: its configuration (worth the given power, not
    /// scaling further) and prefab held where EnemyFactory loads them.
    /// </summary>
    public static EnemyConfiguration EnemyAsset(string code, int maxHP, float power, int damage, int initialPhasing)
    {
        EnemyConfiguration configuration = ScriptableObject.CreateInstance<EnemyConfiguration>();
        configuration.name = code;
        configuration.StartingMaxHP = maxHP;
        configuration.EnemyScaling = new DataObjectEnemyScaling { basePower = power };
        configuration.EnemyScaling.scalableValuesExponential.Add(new DataObjectValueScalingExponential { code = "maxhp", currentPoints = 1, factor = 100 });
        GameObject prefab = PrefabRoot(code);
        Enemy enemy = prefab.AddComponent<Enemy>();
        enemy.Code = code;
        Set(enemy, "_configuration", configuration);
        enemy.scaling = Config<EnemyScalingProperties>(enemy);
        Combatant(enemy, maxHP, initialPhasing);
        SpecialDamageAbility(enemy, code + "-attack", damage, true);
        Resources.Add("enemies/configurations/" + code, configuration);
        Resources.Add("enemies/prefabs/" + code, prefab.AsPrefab());
        return configuration;
    }

    /// <summary>
    /// A natural disaster on the given chapter's prefab, in its naturalDisasters: its configuration
    /// (combatant-specific phasing minimum and maximum both the given offset), representation, an
    /// empty ability bucket and a turn system taking part from the start of combat (see TurnSystem).
    /// </summary>
    public static NaturalDisaster NaturalDisaster(GameObject root, ChapterConfig chapter, string code, int initialPhasing, int specificPhasing)
    {
        var configuration = ScriptableObject.CreateInstance<NaturalDisasterConfiguration>();
        configuration.name = code;
        configuration.CombatantSpecificPhasingMinimum = configuration.CombatantSpecificPhasingMaximum = specificPhasing;
        GameObject prefab = PrefabRoot(code);
        NaturalDisaster disaster = prefab.AddComponent<NaturalDisaster>();
        disaster.Code = code;
        Set(disaster, "_configuration", configuration);
        Set(disaster, "representationConfig", Config<RepresentationConfig>(disaster));
        Set(disaster, "skillConfig", Config<CombatantAbilityBucket>(disaster));
        Set(disaster, "_turnSystem", Config<CombatantTurnSystem>(disaster));
        TurnSystem(disaster, disaster.TurnSystem, disaster.RepresentationConfig, initialPhasing, typeof(CombatantTurnSystemSpecificityNaturalDisaster));
        GameObject chapterPrefab = root.GetComponent<ChapterFactory>().chapterPrefabs.Find(x => x.GetComponent<Chapter>().Code == chapter.code);
        prefab.transform.SetParent(chapterPrefab.transform, false);
        chapterPrefab.GetComponent<Chapter>().naturalDisasters.Add(disaster);
        prefab.AsPrefab();
        return disaster;
    }

    /// <summary>A special ability that fires the character's module rack, which is made anew with two sockets.</summary>
    public static void RackFire(Character character)
    {
        ModuleRack rack = Rack("rack of two", 2, true, character, character.gameObject);
        Set(character, "_moduleRack", rack);
        SpecialAbilityModularRackFire special = Child<SpecialAbilityModularRackFire>(character.gameObject, "special-rackfire");
        special.Code = "special-rackfire";
        special.owner = character;
        special.moduleRack = rack;
        AbilityModularRackFire ability = special.gameObject.AddComponent<AbilityModularRackFire>();
        Set(ability, "moduleRack", rack);
        Set(ability, "_abilityCarrier", special);
        Set(ability, "_actionBucket", Config<ActionBucket>(ability));
        Set(special, "_ability", ability);
        character.abilityConfig.specialAbilities.Add(special);
    }

    /// <summary>
    /// An enemy squad composition for a chapter's battles: one enemy of the given code in a
    /// one-role pattern, with the rating windows (special, gold, silver) after the first player
    /// turn.
    /// </summary>
    public static DataObjectEnemySquadComposition SquadComposition(string enemyCode, int chapter, int special, int gold, int silver)
    {
        var composition = new DataObjectEnemySquadComposition
        {
            code = "squad-" + enemyCode,
            ratingConditions = new BattleRatingConditions { special = special, gold = gold, silver = silver },
        };
        composition.spawnChances.Add(new ChapterSpawnChance { chapter = chapter, scope = ContentScope.Full, chance = 1 });
        composition.patterns.Add(new SquadPattern { code = "A", chance = 1 });
        composition.enemyOptions.Add(new EnemyOption { fileName = enemyCode, role = "A" });
        return composition;
    }

    // ---- racks, modules and loot ----

    /// <summary>
    /// A module as the designer makes one, held where ModuleFactory loads it (configuration under
    /// modules/configurations, prefab under modules/prefabs, by name): jacks of the given colours,
    /// an ability without actions, sounds, a charge config without a charge, a modification config,
    /// and the drop slots it can be looted for.
    /// </summary>
    public static ModuleConfiguration HoldModule(string name, JackColor[] inputs, JackColor[] outputs, params ModuleDropSlot[] dropSlots)
    {
        var configuration = ScriptableObject.CreateInstance<ModuleConfiguration>();
        configuration.name = name;
        configuration.DropSlots.AddRange(dropSlots);
        GameObject prefab = PrefabRoot(name);
        Module module = prefab.AddComponent<Module>();
        module.Configuration = configuration;
        module.fmodSoundConfig = prefab.AddComponent<FMODSoundConfig>();
        Set(module, "_moduleSettings", Config<ModuleSettings>(module));
        Set(module, "_representationConfig", Config<RepresentationConfig>(module));
        Set(module, "_chargeConfig", Config<GravitonChargeConfig>(module));
        Set(module, "_socketPlacement", Config<ModuleSocketPlacement>(module));
        Set(module.SocketPlacement, "_fMODSoundConfig", module.fmodSoundConfig);
        Set(module, "_statusEffectBucket", Config<StatusEffectBucket>(module));
        Set(module, "_moduleDurability", Config<ModuleDurability>(module));
        Set(module, "_moduleTrading", Config<ModuleTrading>(module));
        module.modificationConfig = Config<ModuleModificationConfig>(module);
        module.modificationConfig.modificationValue = prefab.AddComponent<ValueObject>();
        module.ModuleWiring = prefab.AddComponent<ModuleWiring>();
        Set(module.ModuleWiring, "_module", module);
        module.inputJackConfig = Config<ModuleInputJackConfig>(module);
        module.inputJackConfig.inputs = inputs.Select((color, i) => Jack<InputJack, JackPluggingConfigInputJack, InputJackUI>(module.inputJackConfig, color, i)).ToList();
        module.outputJackConfig = Config<ModuleOutputJackConfig>(module);
        module.outputJackConfig.outputs = outputs.Select((color, i) => Jack<OutputJack, JackPluggingConfigOutputJack, OutputJackUI>(module.outputJackConfig, color, inputs.Length + i)).ToList();
        module.ModuleAbility = prefab.AddComponent<ModuleAbility>();
        Set(module.ModuleAbility, "_module", module);
        Ability ability = module.ModuleAbility.Ability = Child<Ability>(prefab, "ability");
        Set(ability, "_abilityCarrier", module);
        Set(ability, "_actionBucket", Config<ActionBucket>(ability));
        Resources.Add("modules/configurations/" + name, configuration);
        Resources.Add("modules/prefabs/" + name, prefab.AsPrefab());
        return configuration;
    }

    /// <summary>A module without jacks (see HoldModule) set to fire on a player character's rack; its ability left unassigned unless hasAbility.</summary>
    public static ModuleConfiguration FiredModule(string name, bool hasAbility)
    {
        ModuleConfiguration configuration = HoldModule(name, new JackColor[0], new JackColor[0]);
        Module module = Resources.Load<GameObject>("modules/prefabs/" + name).GetComponent<Module>();
        ModulePhysicalRepresentation figure = Represent<ModulePhysicalRepresentation>(module);
        figure.container = figure.transform;
        ConditionModuleInPlayerCharacterRack onRack = module.gameObject.AddComponent<ConditionModuleInPlayerCharacterRack>();
        onRack.moduleReference = module;
        Get<List<Condition>>(module.ModuleAbility, "_conditionsForModuleToBeFired").Add(onRack);
        module.ModuleAbility.Ability = hasAbility ? module.ModuleAbility.Ability : null;
        return configuration;
    }

    /// <summary>A jack of the module on a child, with its configs and its view (clicked as the player does).</summary>
    private static TJack Jack<TJack, TPlugging, TUI>(ModuleJackConfig jackConfig, JackColor color, int id) where TJack : Jack where TPlugging : JackPluggingConfig where TUI : JackUI
    {
        TJack jack = Child<TJack>(jackConfig.gameObject, typeof(TJack).Name + " " + id);
        jack.ID = id;
        jack.jackConfig = jackConfig;
        jack.colorConfig = Config<JackColorConfig>(jack);
        Set(jack.colorConfig, "color", color);
        jack.lockConfig = Config<JackLockConfig>(jack);
        jack.pluggingConfig = Config<TPlugging>(jack);
        Set(jack, "_chargeConfig", Config<GravitonChargeConfig>(jack));
        Set(jack, "_statusEffectConfig", Config<StatusEffectBucket>(jack));
        Set(jack, "_representationConfig", Config<RepresentationConfig>(jack));
        TUI ui = jack.gameObject.AddComponent<TUI>();
        ui.representationConfig = jack.RepresentationConfig;
        Set(ui, "animator", jack.gameObject.AddComponent<Animator>());
        jack.RepresentationConfig.Representations.Add(ui);
        return jack;
    }

    /// <summary>
    /// A rack of empty sockets (each with its view and sounds) owned by the owner, on a child of the
    /// parent or on its own; its wiring config spawns wires from its own wire prefab when it allows wiring.
    /// </summary>
    public static ModuleRack Rack(string name, int sockets, bool allowsWiring, MonoBehaviour owner = null, GameObject parent = null)
    {
        ModuleRack rack = parent == null ? new GameObject(name).AddComponent<ModuleRack>() : Child<ModuleRack>(parent, name);
        Set(rack, "rackOwner", owner);
        rack.wiringConfig = rack.gameObject.AddComponent<ModuleRackWiringConfig>();
        rack.wiringConfig.moduleRack = rack;
        Set(rack.wiringConfig, "allowsWiring", allowsWiring);
        GameObject wirePrefab = PrefabRoot("wire");
        Wire wire = wirePrefab.AddComponent<Wire>();
        Set(wire, "representationConfig", Config<RepresentationConfig>(wire));
        Set(wire, "chargeConfig", Config<GravitonChargeConfig>(wire));
        rack.wiringConfig.wirePrefab = wirePrefab.AsPrefab();
        for (int i = 0; i < sockets; i++)
        {
            SocketModule socket = Child<SocketModule>(rack.gameObject, "socket " + i);
            socket.ID = i;
            socket.Rack = rack;
            socket.interactivity = new SocketModuleInteractivity();
            Set(socket, "fMODSoundConfig", socket.gameObject.AddComponent<FMODSoundConfig>());
            Represent<SocketModuleRepresentationPhysical>(socket);
            rack.Sockets.Add(socket);
        }
        return rack;
    }

    /// <summary>A UI button with the given specificity on a new object, its Button's click wired to the specificity's Click (see UIButton).</summary>
    public static T Button<T>(string name) where T : UIButtonSpecificity
    {
        return Button<T>(new GameObject(name));
    }

    /// <summary>
    /// The unplug button of a player character's rack view. The view (on the rack) is left disabled:
    /// its own start wants the player character, and the button only reads the rack from it.
    /// </summary>
    public static ModularScreenUnplugRackButton UnplugButton(ModuleRack rack)
    {
        var view = rack.gameObject.AddComponent<ModuleRackPhysicalRepresentationPlayerCharacter>();
        view.enabled = false;
        Set(view, "moduleRack", rack);
        ModularScreenUnplugRackButton button = Button<ModularScreenUnplugRackButton>("unplug button");
        Set(button, "_moduleRackPhysicalRepresentationPlayerCharacter", view);
        return button;
    }

    /// <summary>The world message prefab of the main scene's MessagingManager, so that errors shown on modules and jacks are recorded.</summary>
    public static void WorldMessages(GameObject root)
    {
        GameObject prefab = PrefabRoot("world message");
        prefab.AddComponent<MessageUIWorld>();
        Set(root.GetComponent<MessagingManager>(), "_prefabMessageWorld", prefab.AsPrefab());
    }

    /// <summary>
    /// A treasure table of the main scene's TreasureManager: modules of one rarity dropped by the
    /// treasure class of the given level (made if it has none), each with chance 1.
    /// </summary>
    public static void Treasure(GameObject root, int level, ModuleRarity rarity, params string[] modules)
    {
        TreasureManager manager = root.GetComponent<TreasureManager>();
        if (manager.GetTreasureClass(level) == null)
        {
            var treasureClass = ScriptableObject.CreateInstance<TreasureClass>();
            treasureClass.name = "treasure class " + level;
            treasureClass.Level = level;
            manager.TreasureClasses.Add(treasureClass);
        }
        var table = new DataObjectTreasureClass { id = level };
        table.moduleDropData.AddRange(modules.Select(m => new ModuleDropData { moduleData = new DataObjectModule { fileName = m }, rarity = rarity, chance = 1f }));
        Get<List<TextAsset>>(manager, "_treasureDataTables").Add(new TextAsset(JsonUtility.ToJson(table)));
    }

    /// <summary>
    /// The loot selection prefab of the main scene's LootFactory: a rack of loot sockets (each barred
    /// with locks and chains once passed over), its sequence and its animations.
    /// </summary>
    public static void LootSelectionPrefab(GameObject root, int sockets)
    {
        GameObject prefab = PrefabRoot("loot selection");
        LootSelection lootSelection = prefab.AddComponent<LootSelection>();
        Set(lootSelection, "RepresentationConfig", Config<RepresentationConfig>(lootSelection));
        Set(lootSelection, "SoundConfig", prefab.AddComponent<FMODSoundConfig>());
        Set(lootSelection, "ModuleRack", Rack("loot rack", sockets, false, lootSelection, prefab));
        foreach (SocketModule socket in lootSelection.ModuleRack.Sockets)
        {
            var specificity = socket.gameObject.AddComponent<SocketModuleSpecificityLoot>();
            specificity.socket = socket;
            specificity.LootSelection = lootSelection;
            Set(socket, "_specificity", specificity);
            var view = socket.gameObject.AddComponent<SocketModuleRepresentationPhysicalSpecificityLoot>();
            view.socketModuleRepresentationPhysical = socket.PhysicalRepresentation();
            socket.PhysicalRepresentation().specificity = view;
            Set(view, "LocksAndChains", Child<Canvas>(socket.gameObject, "locks and chains"));
            view.LocksAndChains.enabled = false;
        }
        LootSelectionSequence sequence = Child<LootSelectionSequence>(prefab, "loot sequence");
        sequence.LootSelection = lootSelection;
        Set(lootSelection, "LootSequence", sequence);
        lootSelection.Animations = prefab.AddComponent<LootSelectionAnimations>();
        Set(lootSelection.Animations, "_lootSelection", lootSelection);
        Set(root.GetComponent<LootFactory>(), "lootSelectionPrefab", prefab.AsPrefab());
    }

    // ---- store, camp, happenings and unlocks ----

    /// <summary>
    /// The next play session on the same data folder (the game started again), with the same
    /// designer's part, and its first frame.
    /// </summary>
    public static GameObject NextSession(System.Action<GameObject> designer)
    {
        GameObject root = ProgramHost.Setup(designer);
        Step();
        return root;
    }

    /// <summary>A selectable part, in the main scene's set of selectables that navigation goes through.</summary>
    public static T Selectable<T>(GameObject parent) where T : global::Selectable
    {
        var child = new GameObject(typeof(T).Name);
        child.SetActive(false);
        child.transform.SetParent(parent.transform, false);
        T selectable = child.AddComponent<T>();
        Set(selectable, "_runtimeSet", parent.transform.root.GetComponent<InputManager>().GameInputController.SelectionRuntimeSet);
        child.SetActive(true);
        return selectable;
    }

    /// <summary>A character preview with the parts it shows a character on (sprite, names, lock, module unlock bar and slider).</summary>
    public static T CharacterPreview<T>(GameObject parent) where T : CharacterPreview
    {
        T preview = Child<T>(parent);
        GameObject p = preview.gameObject;
        Set(preview, "_characterSprite", Child<UnityEngine.UI.Image>(p));
        Set(preview, "_characterSpriteAnimator", Child<Animator>(p));
        Set(preview, "animator", Child<Animator>(p));
        foreach (string field in new[] { "_displayNameShadow", "_displayName", "_displayFlavor", "_displayDescription", "_displayQuote" })
        {
            if (field.StartsWith("_displayName", StringComparison.Ordinal) || preview is SelectionScreenCharacterPreview)
            {
                LocalizedDisplay display = Child<LocalizedDisplay>(p, field);
                display.display = Child<TMPro.TextMeshProUGUI>(display.gameObject);
                Set(preview, field, display);
            }
        }
        if (preview is SelectionScreenCharacterPreview)
        {
            Set(preview, "Selectable", Selectable<SelectableUI>(p));
        }
        Set(preview, "_questionMark", Child<UnityEngine.UI.Image>(p));
        Set(preview, "_lockAndChains", Child<Transform>(p, "lock and chains").gameObject);
        UnlockBarModulesCharacterPreview bar = Child<UnlockBarModulesCharacterPreview>(p);
        Set(bar, "_preview", preview);
        Set(bar, "bitPrefab", Child<UIElement>(p, "bit").gameObject);
        Set(bar, "layoutGroup", bar.transform);
        Set(bar, "_description", Child<TMPro.TextMeshProUGUI>(bar.gameObject));
        Set(preview, "_unlockBar", bar);
        UnlockSliderModulesCharacterPreview slider = Child<UnlockSliderModulesCharacterPreview>(p);
        Set(slider, "_preview", preview);
        Set(slider, "_slider", Child<UnityEngine.UI.Slider>(slider.gameObject));
        Set(slider, "_fill", Child<UnityEngine.UI.Image>(slider.gameObject));
        Set(preview, "_slider", slider);
        return preview;
    }

    /// <summary>
    /// The character selection screen's parts in the main scene, played on the main root before it
    /// wakes: a selector for each of the given characters (beside those the scene has), the two
    /// previews (showing the characters those of the scene showed) and the rack that shows the
    /// salvaged module.
    /// </summary>
    public static void CharacterSelection(GameObject root, params PlayerCharacterConfiguration[] characters)
    {
        PlayerCharacterSelectionManager selection = root.GetComponent<PlayerCharacterSelectionManager>();
        foreach (PlayerCharacterConfiguration character in characters)
        {
            SelectionScreenSelector selector = Child<SelectionScreenSelector>(root, "selector " + character.name);
            Set(selector, "_representedCharacter", character);
            Get<List<SelectionScreenSelector>>(selection, "_characterSelectors").Add(selector);
        }
        foreach (string field in new[] { "_preview1", "_preview2" })
        {
            SelectionScreenCharacterPreview preview = CharacterPreview<SelectionScreenCharacterPreview>(root);
            preview.Character = Get<SelectionScreenCharacterPreview>(selection, field)?.Character;
            Set(selection, field, preview);
        }
        ModuleRack rack = Child<ModuleRack>(root, "salvaged module rack");
        rack.Sockets.Add(Child<SocketModule>(rack.gameObject));
        rack.rackUI = Child<ModuleRackPhysicalRepresentationSelectionScreen>(rack.gameObject);
        Set(rack.rackUI, "moduleRack", rack);
        Set(selection, "_moduleRack", rack);
    }

    /// <summary>
    /// A happening's data as its "Happenings" text resource holds it: its code and its chance to be
    /// picked in each chapter of the main scope's content. Played before the main root wakes, since
    /// the level content factory reads them as it wakes.
    /// </summary>
    public static void HappeningData(string code, params (int chapter, float chance)[] chances)
    {
        var xml = new System.Text.StringBuilder("<Happening Code=\"" + code + "\"><SpawnChances>");
        foreach (var (chapter, chance) in chances)
        {
            foreach (ContentScope scope in Enum.GetValues(typeof(ContentScope)))
            {
                xml.Append("<SpawnChance Scope=\"" + scope + "\" Chapter=\"" + chapter + "\" Chance=\"" + chance.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\" />");
            }
        }
        Resources.Add("Happenings/" + code, new TextAsset(xml.Append("</SpawnChances></Happening>").ToString()) { name = code });
    }

    /// <summary>The content of a level on the main track of a chapter prefab (from RunContent), to set its designer data.</summary>
    public static T LevelContent<T>(GameObject root, int chapter, int level) where T : LevelContent
    {
        return (T)root.GetComponent<ChapterFactory>().chapterPrefabs[chapter].GetComponent<ChapterLayoutController>().mainTrack.slots[level].level.Content;
    }

    /// <summary>A button with its rules (specificity) on a child of the parent, clickable through its Button (see UIButton).</summary>
    public static T Button<T>(GameObject parent) where T : UIButtonSpecificity
    {
        return (T)UIButton(parent, typeof(T).Name, typeof(T)).specificity;
    }

    /// <summary>
    /// A happening prefab of the given kind (its specificity, whose parts the given action adds) for
    /// the level content factory: the happening with its code, and its exit button.
    /// </summary>
    public static GameObject HappeningPrefab<T>(GameObject root, string code, Action<T> parts = null) where T : HappeningSpecificity
    {
        GameObject prefab = PrefabRoot(code);
        Happening happening = prefab.AddComponent<Happening>();
        happening.Code = code;
        T specificity = prefab.AddComponent<T>();
        happening.specificity = specificity;
        specificity.happening = happening;
        parts?.Invoke(specificity);
        UIButtonSpecificityHappeningExit exit = Button<UIButtonSpecificityHappeningExit>(prefab);
        Set(exit, "_happening", happening);
        Set(exit, "_animator", exit.gameObject.AddComponent<Animator>());
        Get<List<GameObject>>(root.GetComponent<LevelContentFactory>(), "happeningPrefabs").Add(prefab.AsPrefab());
        return prefab;
    }

    /// <summary>The end-of-run happening prefab (code happening-endofrun): the won run's scores, counted up on its displays.</summary>
    public static GameObject EndOfRunPrefab(GameObject root)
    {
        return HappeningPrefab<HappeningSpecificityEndOfRun>(root, "happening-endofrun", endOfRun =>
        {
            Set(endOfRun, "_soundConfig", endOfRun.gameObject.AddComponent<FMODSoundConfig>());
            Set(endOfRun, "_imageChar1", Child<UnityEngine.UI.Image>(endOfRun.gameObject));
            Set(endOfRun, "_imageChar2", Child<UnityEngine.UI.Image>(endOfRun.gameObject));
            foreach (string display in new[] { "_scoreResultLevelsCompleted", "_scoreResultBossesDefeated", "_scoreResultUnlockTotal" })
            {
                Set(endOfRun, display, Child<TMPro.TextMeshProUGUI>(endOfRun.gameObject, display));
            }
            Set(endOfRun, "_scoreResultsRoot", Child<Transform>(endOfRun.gameObject, "other scores"));
        });
    }

    /// <summary>
    /// The store prefab of the level content factory: the store with its rack of goods, its view, the
    /// deal button and the exit button.
    /// </summary>
    public static StoreModular StorePrefab(GameObject root, int sockets = 6)
    {
        GameObject prefab = PrefabRoot("store");
        StoreModular store = prefab.AddComponent<StoreModular>();
        ModuleRack rack = Rack(prefab, sockets);
        Set(rack, "rackOwner", store);
        Set(store, "_moduleRack", rack);
        StoreUI view = Represent<StoreUI>(store);
        UIButtonSpecificityStoreScreenModularDealButton deal = Button<UIButtonSpecificityStoreScreenModularDealButton>(view.gameObject);
        Set(deal, "_superordinateRepresentation", view);
        UIButtonSpecificityHappeningExit exit = Button<UIButtonSpecificityHappeningExit>(view.gameObject);
        Set(exit, "_happening", store);
        Set(exit, "_animator", exit.gameObject.AddComponent<Animator>());
        Set(root.GetComponent<LevelContentFactory>(), "_storeModularPrefab", prefab.AsPrefab());
        return store;
    }

    /// <summary>
    /// Goods for a store: each module's data, configuration and prefab under Resources (as
    /// ModuleAsset), and its data as a store holds it, at the given treasure class and rarity.
    /// </summary>
    public static List<DataObjectModule> Goods(int treasureClass, ModuleRarity rarity, params string[] fileNames)
    {
        var goods = new List<DataObjectModule>();
        foreach (string fileName in fileNames)
        {
            ModuleAsset(fileName);
            goods.Add(new DataObjectModule { fileName = fileName, TradingConfig = new DataObjectModuleTrading { treasureClass = treasureClass, rarity = rarity } });
        }
        return goods;
    }

    /// <summary>The treasure manager's treasure classes (levels 1 to the given one) that trading prices are reckoned by.</summary>
    public static void TreasureClasses(GameObject root, int levels)
    {
        for (int level = 1; level <= levels; level++)
        {
            var treasureClass = ScriptableObject.CreateInstance<TreasureClass>();
            treasureClass.name = "treasureclass-" + level;
            treasureClass.Level = level;
            Get<List<TreasureClass>>(root.GetComponent<TreasureManager>(), "_treasureClasses").Add(treasureClass);
        }
    }

    /// <summary>
    /// Clicks a button as the player does, through its Button: the click reaches the button's rules
    /// (specificity) as the prefab's onClick entry has it, only while the Button is interactable.
    /// </summary>
    public static void Click(UIButtonSpecificity specificity)
    {
        UIButton uiButton = specificity.GetComponent<UIButton>();
        uiButton.button.onClick.AddListener(specificity.Click);
        Click(uiButton);
        uiButton.button.onClick.RemoveListener(specificity.Click);
    }

    /// <summary>
    /// A camp structure on the run prefab's camp: its configuration (plasma to unlock), the structure
    /// with its tooltip and sound, and its unlock controller in the main scene's progression.
    /// </summary>
    public static CampStructure CampStructure(GameObject root, RunDesign design, string name, int plasmaToUnlock)
    {
        var configuration = ScriptableObject.CreateInstance<CampStructureConfiguration>();
        configuration.name = name;
        configuration.PlasmaToUnlock = plasmaToUnlock;
        Camp camp = design.RunPrefab.GetComponent<Run>().camp;
        GameObject part = PrefabRoot(name);
        CampStructure structure = part.AddComponent<CampStructure>();
        structure.Code = name;
        structure.Camp = camp;
        structure.Configuration = configuration;
        Set(structure, "fMODSoundConfig", part.AddComponent<FMODSoundConfig>());
        TooltipEntity tooltip = Represent<TooltipEntity>(structure);
        TooltipSpecificityCampStructure tooltipSpecificity = tooltip.gameObject.AddComponent<TooltipSpecificityCampStructure>();
        tooltipSpecificity.tooltip = tooltip;
        Set(tooltipSpecificity, "animator", tooltip.gameObject.AddComponent<Animator>());
        tooltip.specificity = tooltipSpecificity;
        part.transform.SetParent(camp.transform, false);
        part.AsPrefab();
        camp.campStructures.Add(structure);
        CampStructureUnlockController unlock = Child<CampStructureUnlockController>(root, "unlock " + name);
        unlock.Configuration = configuration;
        root.GetComponent<ProgressionManager>().CampStructureUnlockControllers.Add(unlock);
        return structure;
    }

    /// <summary>The structure's vending machine: once unlocked it opens a store of up to four of the given goods.</summary>
    public static CampStructureSpecificityVendingMachine VendingMachine(CampStructure structure, List<DataObjectModule> goods)
    {
        var vendingMachine = structure.gameObject.AddComponent<CampStructureSpecificityVendingMachine>();
        Set(vendingMachine, "_campStructure", structure);
        Set(vendingMachine, "_possibleModuleData", goods);
        structure.Specificity = vendingMachine;
        return vendingMachine;
    }

    /// <summary>A module unlock table: each module unlocks after the given share of a successful run's points.</summary>
    public static CharacterModuleUnlockTable ModuleUnlockTable(params (ModuleConfiguration module, float successfulRuns)[] requirements)
    {
        var table = ScriptableObject.CreateInstance<CharacterModuleUnlockTable>();
        foreach (var (module, runs) in requirements)
        {
            table.ModuleUnlockRequirements.Add(new ModuleUnlockRequirement { Module = module, SuccessfulRunsToUnlock = runs });
        }
        return table;
    }

    /// <summary>
    /// The main scene's progression content, played on the main root before it wakes: the unlock mode
    /// of the main scope set to unlocks, the game cycles in place of those the scene had (each one's
    /// playable characters, the character it unlocks and the successful runs that takes), a module
    /// unlock controller for each character (with its unlock table) and the global module unlocks.
    /// </summary>
    public static void Progression(GameObject root, GameCycleData[] cycles, PlayerCharacterConfiguration[] characters, params (ModuleConfiguration module, float successfulRuns)[] globalUnlocks)
    {
        ProgressionManager progression = root.GetComponent<ProgressionManager>();
        Set(root.GetComponent<ScopeManager>().GameScopeConfiguration, "UnlockMode", UnlockMode.Unlocks);
        foreach (GameCycle cycle in progression.Cycles)
        {
            UnityEngine.Object.DestroyImmediate(cycle.gameObject);
        }
        progression.Cycles.Clear();
        for (int i = 0; i < cycles.Length; i++)
        {
            GameCycle cycle = Child<GameCycle>(root, "cycle " + (i + 1));
            cycle.ID = cycles[i].ID = i + 1;
            cycle.CycleData = cycles[i];
            progression.Cycles.Add(cycle);
        }
        foreach (PlayerCharacterConfiguration character in characters)
        {
            CharacterModuleUnlockController controller = Child<CharacterModuleUnlockController>(root, "unlocks " + character.name);
            controller.Character = character;
            Get<List<CharacterModuleUnlockController>>(progression, "_characterModuleUnlockControllers").Add(controller);
        }
        foreach (var (module, runs) in globalUnlocks)
        {
            progression.GlobalModuleUnlockController._moduleUnlockRequirements.Add(new ModuleUnlockRequirement { Module = module, SuccessfulRunsToUnlock = runs });
        }
    }

    /// <summary>A game cycle's data: the characters playable in it, and the one it unlocks after the given successful runs.</summary>
    public static GameCycleData Cycle(PlayerCharacterConfiguration characterToUnlock, float successfulRunsToUnlock, params PlayerCharacterConfiguration[] unlockedCharacters)
    {
        var data = ScriptableObject.CreateInstance<GameCycleData>();
        data.characterToUnlock = characterToUnlock;
        data.SuccessfulRunsToUnlock = successfulRunsToUnlock;
        data.UnlockedCharacters.AddRange(unlockedCharacters);
        return data;
    }

    /// <summary>
    /// The unlock screen's parts in the main scene: its rack for unlocked modules with the rack's view,
    /// the three character previews, the score display and its sound.
    /// </summary>
    public static void UnlockScreen(GameObject root)
    {
        UnlockScreen screen = root.GetComponent<ScreenManager>().unlockScreen;
        GameObject t = screen.gameObject;
        screen.ModuleRack = Child<ModuleRack>(t);
        screen.ModuleRack.rackUI = Child<ModuleRackPhysicalRepresentationUnlockScreen>(t);
        Set(screen.ModuleRack.rackUI, "moduleRack", screen.ModuleRack);
        Set(screen, "_preview1", CharacterPreview<UnlockScreenCharacterPreview>(t));
        Set(screen, "_preview2", CharacterPreview<UnlockScreenCharacterPreview>(t));
        Set(screen, "_preview3", CharacterPreview<UnlockScreenCharacterPreview>(t));
        Set(screen, "_canvasGroupScoreDisplay", Child<CanvasGroup>(t));
        Set(screen, "_scoreDisplay", Child<TMPro.TextMeshProUGUI>(t));
        Set(screen, "_fMODSoundConfig", Child<FMODSoundConfig>(t));
    }

    // ---- settings, console, services and screens ----

    /// <summary>
    /// An input action in a map of the scene's input asset (Global unless given; enabled as its map is), routed by
    /// an InputRouter to the button action in the owner's serialized field, as the designer binds a key; give it
    /// input with Give(1f).
    /// </summary>
    public static UnityEngine.InputSystem.InputAction Bind(object owner, string field, UnityEngine.InputSystem.InputActionMap map = null)
    {
        return Route(owner, field, "_inputActionButtonPairs", "InputActionButton", map ?? BasicManager<InputManager>.instance.GlobalActionMap, UnityEngine.InputSystem.InputActionType.Button);
    }

    /// <summary>The canvas of a screen half, shown with the half, to hold its controls (hidden while they are built).</summary>
    public static GameObject ScreenCanvas(ScreenHalf half)
    {
        var canvas = new GameObject(half.name + " canvas");
        canvas.SetActive(false);
        canvas.transform.SetParent(half.transform, false);
        half.screenHalfCanvas = canvas.AddComponent<ScreenHalfCanvas>();
        return canvas;
    }

    /// <summary>A UI button with its sound config; with a specificity, the button's onClick calls the specificity's Click.</summary>
    public static UIButton UIButton(GameObject parent, string name, Type specificity = null)
    {
        UnityEngine.UI.Button button = Child<UnityEngine.UI.Button>(parent, name);
        UIButton uiButton = button.gameObject.AddComponent<UIButton>();
        uiButton.button = button;
        Set(uiButton, "fMODSoundConfig", button.gameObject.AddComponent<FMODSoundConfig>());
        if (specificity != null)
        {
            uiButton.specificity = (UIButtonSpecificity)button.gameObject.AddComponent(specificity);
            Set(uiButton.specificity, "_uiButton", uiButton);
            button.onClick.AddListener(uiButton.specificity.Click);
        }
        return uiButton;
    }

    /// <summary>A left click on a UI button, as the event system hands it on.</summary>
    public static void Click(UIButton uiButton)
    {
        uiButton.button.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current) { button = UnityEngine.EventSystems.PointerEventData.InputButton.Left });
    }

    /// <summary>The feedback form on the left feedback screen: text and email fields, cancel and submit, and the status panel with continue.</summary>
    public static (TMPro.TMP_InputField text, UIButton submit) FeedbackForm()
    {
        FeedbackScreenLeft form = Child<FeedbackScreenLeft>(ScreenCanvas(BasicManager<ScreenManager>.instance.FeedbackLeft), "FeedbackForm");
        GameObject formPanel = Child<RectTransform>(form.gameObject, "FormPanel").gameObject;
        GameObject statusPanel = Child<RectTransform>(form.gameObject, "StatusPanel").gameObject;
        var text = Child<TMPro.TMP_InputField>(formPanel, "Text");
        UIButton submit = UIButton(formPanel, "Submit");
        Set(form, "_formPanel", formPanel);
        Set(form, "_textInput", text);
        Set(form, "_emailInput", Child<TMPro.TMP_InputField>(formPanel, "Email"));
        Set(form, "_cancelButton", UIButton(formPanel, "Cancel"));
        Set(form, "_submitButton", submit);
        Set(form, "_statusPanel", statusPanel);
        Set(form, "_statusLocalizedDisplay", Child<LocalizedDisplay>(statusPanel, "Status"));
        Set(form, "_continueButton", UIButton(statusPanel, "Continue"));
        return (text, submit);
    }

    /// <summary>The data collection toggle (the analytics manager's), whose change the designer hands to the manager.</summary>
    public static UnityEngine.UI.Toggle AnalyticsToggle()
    {
        AnalyticsManager.instance.toggle.onValueChanged.AddListener(AnalyticsManager.instance.ToggleAnalyticsTransmission);
        return AnalyticsManager.instance.toggle;
    }

    /// <summary>The plasma cheat button, on the level screen.</summary>
    public static UIButton CheatPlasmaButton()
    {
        return UIButton(ScreenCanvas(BasicManager<ScreenManager>.instance.levelScreen), "CheatPlasma", typeof(UIButtonSpecificityCheatPlasma));
    }

    /// <summary>The title landscape scene's content: the landscape with its animator and sounds.</summary>
    public static void TitleLandscapeScene()
    {
        GameObject landscape = PrefabRoot("TitleLandscape");
        TitleLandscape title = landscape.AddComponent<TitleLandscape>();
        Set(title, "animator", landscape.AddComponent<Animator>());
        Set(title, "fmodSoundConfig", landscape.AddComponent<FMODSoundConfig>());
        UnityEngine.SceneManagement.SceneManager.AddContent("titlelandscape", landscape.AsPrefab());
    }

    /// <summary>
    /// The settings screen's controls: the settings menu (game, data and Twitch riders, its buttons, toggles and
    /// fields; clear data in the data segment, quit run as the exit run button), the music volume slider (bus
    /// "bus:/Music", stored as "MusicVolume") and the game speed slider (0 to 2).
    /// </summary>
    public static (UnityEngine.UI.Slider music, UnityEngine.UI.Slider speed, UnityEngine.UI.Toggle colourBlind, UIButton clearData, UIButton quitRun) SettingsControls()
    {
        GameObject canvas = ScreenCanvas(BasicManager<ScreenManager>.instance.settingsScreen);
        SettingsMenu menu = Child<SettingsMenu>(canvas, "SettingsMenu");
        foreach (string rider in new[] { "GameSettings", "DataSettings", "TwitchSettings" })
        {
            UIButton riderButton = UIButton(menu.gameObject, rider, typeof(SettingsMenuRider));
            Set(riderButton.specificity, "_settingsMenu", menu);
            Set(riderButton.specificity, "_facePlace", Child<UnityEngine.UI.Image>(riderButton.gameObject, "FacePlate"));
            Set(riderButton.gameObject.AddComponent<SelectableUI>(), "_runtimeSet", BasicManager<InputManager>.instance.GameInputController.SelectionRuntimeSet);
            Set(menu, "_rider" + rider, riderButton.specificity);
        }
        GameObject clearDataSegment = Child<RectTransform>(menu.gameObject, "ClearDataSegment").gameObject;
        UIButton quitRun = UIButton(menu.gameObject, "QuitRun", typeof(UIButtonSpecificitySettingsQuitRun));
        var colourBlind = Child<UnityEngine.UI.Toggle>(menu.gameObject, "ColourBlindMode");
        Set(menu, "_clearDataSegment", clearDataSegment);
        Set(menu, "_dataCollectionSegment", Child<RectTransform>(menu.gameObject, "DataCollectionSegment").gameObject);
        Set(menu, "_closeButton", UIButton(menu.gameObject, "Close"));
        Set(menu, "_exitRunButton", quitRun);
        Set(menu, "_abandonRunButton", UIButton(menu.gameObject, "AbandonRun", typeof(UIButtonSpecificitySettingsAbandonRun)));
        Set(menu, "_colorBlindModeToggle", colourBlind);
        foreach (string toggle in new[] { "_fullScreenToggle", "_fullControlToggle", "_twitchToggle" })
        {
            Set(menu, toggle, Child<UnityEngine.UI.Toggle>(menu.gameObject, toggle));
        }
        Set(menu, "_twitchChannelNameInputField", Child<TMPro.TMP_InputField>(menu.gameObject, "TwitchChannelName"));
        Set(menu, "_twitchChannelTokenInputField", Child<TMPro.TMP_InputField>(menu.gameObject, "TwitchChannelToken"));
        var music = Child<UnityEngine.UI.Slider>(canvas, "MusicVolume");
        VolumeSlider volume = music.gameObject.AddComponent<VolumeSlider>();
        Set(volume, "_slider", music);
        Set(volume, "_busName", "bus:/Music");
        Set(volume, "_playerPrefsKey", "MusicVolume");
        var speed = Child<UnityEngine.UI.Slider>(canvas, "GameSpeed");
        speed.maxValue = 2f;
        Set(speed.gameObject.AddComponent<GameSpeedSlider>(), "_slider", speed);
        return (music, speed, colourBlind, UIButton(clearDataSegment, "ClearData", typeof(UIButtonSpecificitySettingsClearData)), quitRun);
    }

    /// <summary>
    /// A stick or pointer in the scene's UI map, routed by an InputRouter to the vector action in the owner's
    /// serialized field; a pass-through action (as the UI's navigate and point are), so its return to rest
    /// reaches the game too.
    /// </summary>
    public static UnityEngine.InputSystem.InputAction BindStick(object owner, string field)
    {
        return Route(owner, field, "_inputActionVector2Pairs", "InputActionVector2", BasicManager<InputManager>.instance.UIActionMap, UnityEngine.InputSystem.InputActionType.PassThrough);
    }

    private static UnityEngine.InputSystem.InputAction Route(object owner, string field, string pairsField, string assetField, UnityEngine.InputSystem.InputActionMap map, UnityEngine.InputSystem.InputActionType type)
    {
        UnityEngine.InputSystem.InputAction action = map.AddAction(field, type);
        action.Enable();
        var routerObject = new GameObject("InputRouter " + field);
        routerObject.SetActive(false);
        InputRouter router = routerObject.AddComponent<InputRouter>();
        var pairs = Get<System.Collections.IList>(router, pairsField);
        object pair = Activator.CreateInstance(pairs.GetType().GetGenericArguments()[0], true);
        Set(pair, "InputActionReference", UnityEngine.InputSystem.InputActionReference.Create(action));
        Set(pair, assetField, Get<object>(owner, field));
        pairs.Add(pair);
        routerObject.SetActive(true);
        return action;
    }

    /// <summary>Runs the given code and gives back what it wrote to the log.</summary>
    public static string Logged(System.Action run)
    {
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            run();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    /// <summary>A text showing the localized string of the given id.</summary>
    public static LocalizedDisplay LocalizedText(string id)
    {
        LocalizedDisplay text = new GameObject(id).AddComponent<LocalizedDisplay>();
        text.display = text.gameObject.AddComponent<TMPro.TextMeshProUGUI>();
        text.localizedStringID = id;
        return text;
    }

    /// <summary>A UI control one unit wide at the given place, in the scene's selection set, with the UI button it selects.</summary>
    public static SelectableUI SelectableUI(Vector3 position, bool interactable = true)
    {
        var gameObject = new GameObject("selectable");
        gameObject.SetActive(false);
        SelectableUI selectable = gameObject.AddComponent<SelectableUI>();
        ((RectTransform)gameObject.transform).sizeDelta = new Vector2(1f, 1f);
        gameObject.transform.position = position;
        UnityEngine.UI.Button button = gameObject.AddComponent<UnityEngine.UI.Button>();
        button.interactable = interactable;
        Set(selectable, "UiSelectable", button);
        Set(selectable, "_runtimeSet", InputManager.instance.GameInputController.SelectionRuntimeSet);
        gameObject.SetActive(true);
        return selectable;
    }
}
