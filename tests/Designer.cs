using System;
using System.Collections.Generic;
using System.IO;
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
    /// the run prefab with one act of two chapters and a camp, the loading screen scene and the
    /// difficulty screen.
    /// </summary>
    public static RunDesign RunContent(GameObject root, params Type[] levels)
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
        design.Character1 = PlayerCharacterAsset(root, "character-one");
        design.Character2 = PlayerCharacterAsset(root, "character-two");
        PlayerCharacterSelectionManager selection = root.GetComponent<PlayerCharacterSelectionManager>();
        Set(selection, "_preview1", Preview(root, design.Character1));
        Set(selection, "_preview2", Preview(root, design.Character2));
        ModuleAsset("module-effectorplasmaconverter-standard");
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
        root.GetComponent<RunManager>().runPrefabTwoChapters = design.RunPrefab = RunPrefab().AsPrefab();
        GameObject loading = PrefabRoot("LoadingScreen");
        Set(loading.AddComponent<LoadingScreenController>(), "_fadeCanvasGroup", loading.AddComponent<CanvasGroup>());
        Set(loading.GetComponent<LoadingScreenController>(), "_loadingScreen", Child<Transform>(loading, "screen").gameObject);
        UnityEngine.SceneManagement.SceneManager.AddContent("LoadingScreen", loading.AsPrefab());
        LevelScreen levelScreen = root.GetComponent<ScreenManager>().levelScreen;
        levelScreen.chapterLayoutGroup = Child<UnityEngine.UI.VerticalLayoutGroup>(levelScreen.gameObject, "chapters");
        levelScreen.actRiderLayoutGroup = Child<UnityEngine.UI.VerticalLayoutGroup>(levelScreen.gameObject, "act riders");
        DifficultyScreen difficultyScreen = Child<DifficultyScreen>(root, "difficulty screen");
        Set(difficultyScreen, "_startButton", design.StartButton = Child<UnityEngine.UI.Button>(difficultyScreen.gameObject, "start"));
        Set(difficultyScreen, "_backButton", Child<UnityEngine.UI.Button>(difficultyScreen.gameObject, "back"));
        return design;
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
    private static PlayerCharacterConfiguration PlayerCharacterAsset(GameObject root, string code)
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
        Set(character, "_turnSystem", Config<CombatantTurnSystem>(character));
        Set(character, "_statusEffectBucket", Config<StatusEffectBucket>(character));
        character.HPConfig.baseMaxHP = prefab.AddComponent<ValueObject>();
        Set(character.HPConfig.baseMaxHP, "value", 10);
        character.HPConfig.maxHP = 10;
        Set(character, "_moduleRack", Rack(prefab, 1));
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

    /// <summary>A module rack with the given number of sockets on a child of the owner.</summary>
    private static ModuleRack Rack(GameObject owner, int sockets)
    {
        ModuleRack rack = Child<ModuleRack>(owner, "rack");
        for (int i = 0; i < sockets; i++)
        {
            SocketModule socket = Child<SocketModule>(rack.gameObject, "socket " + i);
            socket.ID = i;
            socket.Rack = rack;
            Set(socket, "representationConfig", Config<RepresentationConfig>(socket));
            rack.Sockets.Add(socket);
        }
        return rack;
    }

    /// <summary>A module's data, configuration and prefab under Resources by file name.</summary>
    private static void ModuleAsset(string fileName)
    {
        var data = new DataObjectModule { fileName = fileName };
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
        Set(layout.comingFromCamp, "_content", layout.comingFromCamp.gameObject.AddComponent<LevelContentReturnFromCamp>());
        layout.LastLevel = LevelPrefab(prefab).GetComponent<Level>();
        ChapterTrackMain track = layout.mainTrack = Child<ChapterTrackMain>(prefab, "main track");
        track.chapter = chapter;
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
            var content = (LevelContent)level.gameObject.AddComponent(levels[i]);
            content.code = content is LevelContentHappening ? PlainHappening : content.code;
            Set(level, "_content", content);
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

    // ---- racks, modules and loot ----

    // ---- store, camp, happenings and unlocks ----

    // ---- settings, console, services and screens ----
}
