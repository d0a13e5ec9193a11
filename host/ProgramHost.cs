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

public static class ProgramHost
{
    public const float FrameTime = 1f / 60f;

    /// <summary>Builds the main scene's root object with every manager, wired, and wakes it.</summary>
    public static GameObject Setup()
    {
        Resources.RootFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
        var root = new GameObject("Main");
        root.SetActive(false);
        foreach (Type type in typeof(Game).Assembly.GetTypes().Where(IsSceneObject).OrderBy(t => t.Name, StringComparer.Ordinal))
        {
            root.AddComponent(type);
        }
        foreach (Component component in root.GetComponents<Component>().ToList())
        {
            Wire(component, root.transform);
        }
        root.SetActive(true);
        return root;
    }

    /// <summary>The managers (every BasicManager) and the scene objects the game finds through a static instance.</summary>
    private static bool IsSceneObject(Type type)
    {
        if (type.IsAbstract || type.IsGenericTypeDefinition || !typeof(MonoBehaviour).IsAssignableFrom(type))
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

    private static readonly string[] SceneObjects = { };

    /// <summary>
    /// Fills each empty serialized reference of a wired type with a new object of the game's own class:
    /// a screen half becomes a child object holding that component, an input action a new asset.
    /// </summary>
    private static void Wire(Component owner, Transform parent)
    {
        for (Type t = owner.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (field.GetValue(owner) != null || !(field.IsPublic || field.IsDefined(typeof(SerializeField))))
                {
                    continue;
                }
                if (typeof(ScreenHalf).IsAssignableFrom(field.FieldType) && !field.FieldType.IsAbstract)
                {
                    var child = new GameObject(field.Name);
                    child.transform.SetParent(parent, false);
                    Component screen = child.AddComponent(field.FieldType);
                    field.SetValue(owner, screen);
                    Wire(screen, child.transform);
                }
                else if (field.FieldType.Name.StartsWith("InputAction", StringComparison.Ordinal) && typeof(ScriptableObject).IsAssignableFrom(field.FieldType) && !field.FieldType.IsAbstract)
                {
                    field.SetValue(owner, ScriptableObject.CreateInstance(field.FieldType));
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
                break;
            }
            Thread.Sleep((int)(FrameTime * 1000f));
        }
    }
}
