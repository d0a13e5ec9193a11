using System;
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

    /// <summary>A fresh data folder, the main scene from the host (holding the given designer content before it wakes), and its first frame.</summary>
    public static GameObject NewScene(System.Action designerContent = null)
    {
        Environment.SetEnvironmentVariable("PROGRAM_DATA_PATH", Path.Combine(Path.GetTempPath(), "program-test-" + Guid.NewGuid()));
        GameObject root = ProgramHost.Setup(designerContent);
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

    // ---- battles: characters, enemies, abilities ----

    // ---- racks, modules and loot ----

    private static GameObject _assets;

    /// <summary>Sets a serialized field (private or inherited) of a designer object as the inspector would.</summary>
    public static void Set(object owner, string field, object value)
    {
        for (Type t = owner.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo info = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (info != null)
            {
                info.SetValue(owner, value);
                return;
            }
        }
        throw new ArgumentException(owner.GetType().Name + " has no field " + field);
    }

    /// <summary>A prefab: an object kept under an inactive holder, so that only its instances wake.</summary>
    public static GameObject Prefab(string name)
    {
        if (_assets == null)
        {
            _assets = new GameObject("designer assets");
            _assets.SetActive(false);
        }
        var prefab = new GameObject(name);
        prefab.transform.SetParent(_assets.transform, false);
        return prefab;
    }

    /// <summary>A config component on the object, pointing at the entity it configures.</summary>
    public static T Config<T>(GameObject gameObject, Basic entity) where T : BasicConfig
    {
        T config = gameObject.AddComponent<T>();
        Set(config, "_entity", entity);
        return config;
    }

    /// <summary>
    /// A module as the designer makes one, held where ModuleFactory loads it (configuration under
    /// modules/configurations, prefab under modules/prefabs, by name): jacks of the given colours,
    /// an ability without actions, and the drop slots it can be looted for. Give it in NewScene's content.
    /// </summary>
    public static ModuleConfiguration HoldModule(string name, JackColor[] inputs, JackColor[] outputs, params ModuleDropSlot[] dropSlots)
    {
        var configuration = ScriptableObject.CreateInstance<ModuleConfiguration>();
        configuration.name = name;
        configuration.DropSlots.AddRange(dropSlots);
        GameObject prefab = Prefab(name);
        Module module = prefab.AddComponent<Module>();
        module.Configuration = configuration;
        Set(module, "_moduleSettings", Config<ModuleSettings>(prefab, module));
        Set(module, "_representationConfig", Config<RepresentationConfig>(prefab, module));
        Set(module, "_chargeConfig", Config<GravitonChargeConfig>(prefab, module));
        module.fmodSoundConfig = prefab.AddComponent<FMODSoundConfig>();
        Set(module, "_socketPlacement", Config<ModuleSocketPlacement>(prefab, module));
        Set(module.SocketPlacement, "_fMODSoundConfig", module.fmodSoundConfig);
        Set(module, "_statusEffectBucket", Config<StatusEffectBucket>(prefab, module));
        Set(module, "_moduleDurability", Config<ModuleDurability>(prefab, module));
        Set(module, "_moduleTrading", Config<ModuleTrading>(prefab, module));
        module.ModuleWiring = prefab.AddComponent<ModuleWiring>();
        Set(module.ModuleWiring, "_module", module);
        module.inputJackConfig = Config<ModuleInputJackConfig>(prefab, module);
        module.inputJackConfig.inputs = inputs.Select((color, i) => Jack<InputJack, JackPluggingConfigInputJack, InputJackUI>(module, module.inputJackConfig, color, i)).ToList();
        module.outputJackConfig = Config<ModuleOutputJackConfig>(prefab, module);
        module.outputJackConfig.outputs = outputs.Select((color, i) => Jack<OutputJack, JackPluggingConfigOutputJack, OutputJackUI>(module, module.outputJackConfig, color, inputs.Length + i)).ToList();
        var abilityObject = new GameObject("ability");
        abilityObject.transform.SetParent(prefab.transform, false);
        module.ModuleAbility = prefab.AddComponent<ModuleAbility>();
        Set(module.ModuleAbility, "_module", module);
        module.ModuleAbility.Ability = abilityObject.AddComponent<Ability>();
        Set(module.ModuleAbility.Ability, "_abilityCarrier", module);
        Set(module.ModuleAbility.Ability, "_actionBucket", Config<ActionBucket>(abilityObject, module.ModuleAbility.Ability));
        Resources.Add("modules/configurations/" + name, configuration);
        Resources.Add("modules/prefabs/" + name, prefab);
        return configuration;
    }

    private static TJack Jack<TJack, TPlugging, TUI>(Module module, ModuleJackConfig jackConfig, JackColor color, int id) where TJack : Jack where TPlugging : JackPluggingConfig where TUI : JackUI
    {
        var gameObject = new GameObject(typeof(TJack).Name + " " + id);
        gameObject.transform.SetParent(module.transform, false);
        TJack jack = gameObject.AddComponent<TJack>();
        jack.ID = id;
        jack.jackConfig = jackConfig;
        jack.colorConfig = Config<JackColorConfig>(gameObject, jack);
        Set(jack.colorConfig, "color", color);
        jack.lockConfig = Config<JackLockConfig>(gameObject, jack);
        jack.pluggingConfig = Config<TPlugging>(gameObject, jack);
        Set(jack, "_chargeConfig", Config<GravitonChargeConfig>(gameObject, jack));
        Set(jack, "_statusEffectConfig", Config<StatusEffectBucket>(gameObject, jack));
        RepresentationConfig representation = Config<RepresentationConfig>(gameObject, jack);
        Set(jack, "_representationConfig", representation);
        TUI ui = gameObject.AddComponent<TUI>();
        ui.representationConfig = representation;
        Set(ui, "animator", gameObject.AddComponent<Animator>());
        representation.Representations.Add(ui);
        return jack;
    }

    /// <summary>A rack of empty sockets owned by the given owner; a wiring rack spawns wires from its own wire prefab.</summary>
    public static ModuleRack Rack(string name, int sockets, bool allowsWiring, MonoBehaviour owner = null)
    {
        var gameObject = new GameObject(name);
        ModuleRack rack = gameObject.AddComponent<ModuleRack>();
        Set(rack, "rackOwner", owner);
        rack.wiringConfig = gameObject.AddComponent<ModuleRackWiringConfig>();
        rack.wiringConfig.moduleRack = rack;
        Set(rack.wiringConfig, "allowsWiring", allowsWiring);
        GameObject wirePrefab = rack.wiringConfig.wirePrefab = Prefab("wire");
        Wire wire = wirePrefab.AddComponent<Wire>();
        Set(wire, "representationConfig", Config<RepresentationConfig>(wirePrefab, wire));
        Set(wire, "chargeConfig", Config<GravitonChargeConfig>(wirePrefab, wire));
        for (int i = 0; i < sockets; i++)
        {
            var socketObject = new GameObject("socket " + i);
            socketObject.transform.SetParent(gameObject.transform, false);
            SocketModule socket = socketObject.AddComponent<SocketModule>();
            socket.ID = i;
            socket.Rack = rack;
            socket.interactivity = new SocketModuleInteractivity();
            Set(socket, "fMODSoundConfig", socketObject.AddComponent<FMODSoundConfig>());
            RepresentationConfig representation = Config<RepresentationConfig>(socketObject, socket);
            Set(socket, "representationConfig", representation);
            var view = socketObject.AddComponent<SocketModuleRepresentationPhysical>();
            view.representationConfig = representation;
            representation.Representations.Add(view);
            rack.Sockets.Add(socket);
        }
        return rack;
    }

    /// <summary>A UI button with the given specificity, its Button's click wired to the specificity's Click as the prefab holds it.</summary>
    public static T Button<T>(string name) where T : UIButtonSpecificity
    {
        var gameObject = new GameObject(name);
        var button = gameObject.AddComponent<UnityEngine.UI.Button>();
        UIButton uiButton = gameObject.AddComponent<UIButton>();
        T specificity = gameObject.AddComponent<T>();
        uiButton.button = button;
        uiButton.specificity = specificity;
        Set(specificity, "_uiButton", uiButton);
        button.onClick.AddListener(specificity.Click);
        return specificity;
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

    /// <summary>
    /// Modules of one rarity dropped by the treasure class of the given level (made on the scene's
    /// TreasureManager if it has none), each with chance 1, as the treasure tables import them.
    /// </summary>
    public static TreasureClass Treasure(int level, ModuleRarity rarity, params string[] modules)
    {
        TreasureManager manager = BasicManager<TreasureManager>.instance;
        TreasureClass treasureClass = manager.GetTreasureClass(level);
        if (treasureClass == null)
        {
            treasureClass = ScriptableObject.CreateInstance<TreasureClass>();
            treasureClass.name = "treasure class " + level;
            treasureClass.Level = level;
            manager.TreasureClasses.Add(treasureClass);
        }
        foreach (string module in modules)
        {
            treasureClass.AddModuleDropInformation(new ModuleDropData { moduleData = new DataObjectModule { fileName = module }, rarity = rarity, chance = 1f });
        }
        return treasureClass;
    }

    /// <summary>
    /// The loot selection prefab of the scene's LootFactory: a rack of loot sockets (each barred with
    /// locks and chains once passed over), its sequence and its animations.
    /// </summary>
    public static void LootSelectionPrefab(int sockets)
    {
        GameObject prefab = Prefab("loot selection");
        LootSelection lootSelection = prefab.AddComponent<LootSelection>();
        Set(lootSelection, "<RepresentationConfig>k__BackingField", Config<RepresentationConfig>(prefab, lootSelection));
        Set(lootSelection, "<SoundConfig>k__BackingField", prefab.AddComponent<FMODSoundConfig>());
        ModuleRack rack = Rack("loot rack", sockets, false, lootSelection);
        rack.transform.SetParent(prefab.transform, false);
        Set(lootSelection, "<ModuleRack>k__BackingField", rack);
        foreach (SocketModule socket in rack.Sockets)
        {
            var specificity = socket.gameObject.AddComponent<SocketModuleSpecificityLoot>();
            specificity.socket = socket;
            specificity.LootSelection = lootSelection;
            Set(socket, "_specificity", specificity);
            var view = socket.gameObject.AddComponent<SocketModuleRepresentationPhysicalSpecificityLoot>();
            view.socketModuleRepresentationPhysical = socket.PhysicalRepresentation();
            socket.PhysicalRepresentation().specificity = view;
            var chains = new GameObject("locks and chains");
            chains.transform.SetParent(socket.transform, false);
            Set(view, "<LocksAndChains>k__BackingField", chains.AddComponent<Canvas>());
            view.LocksAndChains.enabled = false;
        }
        var sequenceObject = new GameObject("loot sequence");
        sequenceObject.transform.SetParent(prefab.transform, false);
        LootSelectionSequence sequence = sequenceObject.AddComponent<LootSelectionSequence>();
        sequence.LootSelection = lootSelection;
        Set(lootSelection, "<LootSequence>k__BackingField", sequence);
        lootSelection.Animations = prefab.AddComponent<LootSelectionAnimations>();
        Set(lootSelection.Animations, "_lootSelection", lootSelection);
        Set(BasicManager<LootFactory>.instance, "lootSelectionPrefab", prefab);
    }

    /// <summary>
    /// The least of a run that modules and loot need, made current on the RunManager: its economy
    /// with the given plasma, an empty squad, a backpack rack and a trash bin. It is not saved.
    /// </summary>
    public static Run MinimalRun(int plasma, int backpackSockets)
    {
        var gameObject = new GameObject("run");
        Run run = gameObject.AddComponent<Run>();
        run.cannotBeSaved = true;
        run.economy = gameObject.AddComponent<EconomyManager>();
        run.economy.Plasma = plasma;
        run.playerSquad = gameObject.AddComponent<PlayerSquad>();
        run.backpack = new GameObject("backpack").AddComponent<Backpack>();
        run.backpack.transform.SetParent(gameObject.transform, false);
        Set(run.backpack, "_moduleRack", Rack("backpack rack", backpackSockets, false, run.backpack));
        run.trashBin = Rack("trash bin", 1, false);
        BasicManager<RunManager>.instance.currentRun = run;
        return run;
    }

    /// <summary>The world message prefab of the scene's MessagingManager, so that errors shown on modules and jacks are recorded.</summary>
    public static void WorldMessages()
    {
        GameObject prefab = Prefab("world message");
        prefab.AddComponent<MessageUIWorld>();
        Set(BasicManager<MessagingManager>.instance, "_prefabMessageWorld", prefab);
    }

    // ---- store, camp, happenings and unlocks ----

    // ---- settings, console, services and screens ----
}
