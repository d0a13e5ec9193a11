// The start: plays Unity's part for the game's main scene. It creates the game's managers on one root
// object, sets the references between the game's own objects that the scene would hold, steps the
// stand-in's loop at a fixed frame time and hands each typed line to the developer console.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using DavidFDev.DevConsole;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;

public static class ProgramHost
{
    public const float FrameTime = 1f / 60f;

    /// <summary>
    /// Builds the main scene's root object with every manager, wired, and wakes it. The designer's
    /// part (tests), when given, is played on the root before it wakes: what the project's assets
    /// and the main scene's inspector hold.
    /// </summary>
    public static GameObject Setup(System.Action<GameObject> designer = null)
    {
        NewPlaySession();
        Resources.RootFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
        var root = _root = new GameObject("Main");
        root.SetActive(false);
        root.AddComponent<EventSystem>();
        foreach (Type type in typeof(Game).Assembly.GetTypes().Where(IsSceneObject).OrderBy(t => t.Name, StringComparer.Ordinal))
        {
            root.AddComponent(type);
        }
        foreach (Component component in root.GetComponents<Component>().ToList())
        {
            Wire(component, root.transform);
        }
        Game game = root.GetComponent<Game>();
        game.GamePhaseChanged += () => Debug.Log("Game phase: " + game.GamePhase);
        designer?.Invoke(root);
        root.SetActive(true);
        return root;
    }

    /// <summary>
    /// As the engine's entering play mode does, once more in the same process (tests): what was left
    /// (by an earlier Setup, or built by a test without one) is destroyed, the objects held under
    /// Resources and the scenes' content are let go, and the managers' static instances are forgotten.
    /// </summary>
    private static void NewPlaySession()
    {
        Application.QuitRequested = false;
        Resources.Clear();
        UnityEngine.SceneManagement.SceneManager.ClearContent();
        foreach (GameObject gameObject in UnityEngine.Object.FindObjectsOfType<GameObject>(true).Where(g => g.transform.parent == null))
        {
            UnityEngine.Object.DestroyImmediate(gameObject);
        }
        SharedSets.Clear();
        foreach (Type type in typeof(Game).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition && t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(BasicManager<>)))
        {
            type.BaseType.GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            type.BaseType.GetField("_isDestroyed", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        }
    }

    /// <summary>
    /// The managers (every BasicManager) and the scene objects the game finds through a static instance.
    /// TutorialManager is not one of the main scene's: the game reads its presence as a running
    /// tutorial (no stats, tutorial-only rules), so it comes with the tutorial run. WorldManager and
    /// EconomyManager are the run's own (set on the run prefab), so they come with each run.
    /// </summary>
    private static bool IsSceneObject(Type type)
    {
        if (type.IsAbstract || type.IsGenericTypeDefinition || !typeof(MonoBehaviour).IsAssignableFrom(type) || type == typeof(TutorialManager)
            || type == typeof(WorldManager) || type == typeof(EconomyManager))
        {
            return false;
        }
        for (Type t = type.BaseType; t != null; t = t.BaseType)
        {
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(BasicManager<>))
            {
                return true;
            }
        }
        return SceneObjects.Contains(type.Name);
    }

    private static readonly string[] SceneObjects = { nameof(AnalyticsManager) };

    /// <summary>The input action maps that InputManager looks up by name.</summary>
    private static readonly string[] ActionMaps = { "UI", "Global", "Game", "Debug Mode" };

    /// <summary>The scene parts that the start path reads: screen halves with their canvas and message bar and the modular screen's own controllers, input controllers and timers, the title menu and its controls, localization tools, the global unlock progress.</summary>
    private static bool IsScenePart(Type type)
    {
        return typeof(ScreenHalf).IsAssignableFrom(type) || type == typeof(ScreenHalfCanvas) || type == typeof(MessageBarUI) || type.Name.EndsWith("InputController", StringComparison.Ordinal)
            || type == typeof(ModularScreenFocusConfig) || type == typeof(ModuleWiringController) || type == typeof(ModuleRepositionController)
            || type == typeof(ModularScreenInteractionTimer) || type == typeof(InputTimer)
            || type == typeof(TitleScreenRightMenu) || type == typeof(LocalizationImporter) || type == typeof(LocalizationExporter)
            || type == typeof(GlobalModuleUnlockController) || type == typeof(UnityEngine.UI.Button) || type == typeof(UnityEngine.UI.Toggle);
    }

    private static GameObject _root;
    private static readonly System.Collections.Generic.Dictionary<Type, ScriptableObject> SharedSets = new System.Collections.Generic.Dictionary<Type, ScriptableObject>();

    /// <summary>
    /// Fills each empty serialized reference that the main scene would hold with a new object of the
    /// game's own class: a scene part becomes a child object holding that component (wired in turn),
    /// an input action or the main scope configuration a new asset, the input action asset one with
    /// the maps the game names.
    /// </summary>
    private static void Wire(Component owner, Transform parent)
    {
        for (Type t = owner.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                Type type = field.FieldType;
                if (type.IsAbstract || (UnityEngine.Object)(field.GetValue(owner) as UnityEngine.Object) != null || !(field.IsPublic || field.IsDefined(typeof(SerializeField))))
                {
                    continue;
                }
                Component existing = _root.GetComponent(type) ?? parent.GetComponentsInParent<Component>(true).FirstOrDefault(type.IsInstanceOfType);
                if (existing != null)
                {
                    field.SetValue(owner, existing);
                }
                else if (IsScenePart(type))
                {
                    var child = new GameObject(field.Name);
                    child.transform.SetParent(parent, false);
                    Component part = child.AddComponent(type);
                    if (part is ScreenHalf screen)
                    {
                        screen.enabled = false;
                    }
                    field.SetValue(owner, part);
                    Wire(part, child.transform);
                }
                else if (type.BaseType != null && type.BaseType.IsGenericType && type.BaseType.GetGenericTypeDefinition() == typeof(RuntimeSet<>))
                {
                    if (!SharedSets.TryGetValue(type, out ScriptableObject set))
                    {
                        SharedSets[type] = set = ScriptableObject.CreateInstance(type);
                    }
                    field.SetValue(owner, set);
                }
                else if (type == typeof(InputActionButton) || type == typeof(InputActionVector2) || (type == typeof(GameScopeConfiguration) && field.Name == "_mainGameScope"))
                {
                    field.SetValue(owner, ScriptableObject.CreateInstance(type));
                }
                else if (type == typeof(InputActionAsset))
                {
                    var asset = ScriptableObject.CreateInstance<InputActionAsset>();
                    foreach (string map in ActionMaps)
                    {
                        asset.AddActionMap(map);
                    }
                    field.SetValue(owner, asset);
                }
            }
        }
    }

    public static void Main()
    {
        var lines = new BlockingCollection<string>();
        var reader = new Thread(() =>
        {
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                lines.Add(line);
            }
            lines.CompleteAdding();
        }) { IsBackground = true };
        Setup();
        reader.Start();
        while (!Application.QuitRequested)
        {
            EngineLoop.Step(FrameTime);
            while (lines.TryTake(out string line))
            {
                DevConsole.RunCommand(line);
            }
            if (lines.IsCompleted)
            {
                EngineLoop.Step(FrameTime);
                Application.Quit();
            }
            Thread.Sleep((int)(FrameTime * 1000f));
        }
    }
}
