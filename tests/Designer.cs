using System;
using System.IO;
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

    // ---- battles: characters, enemies, abilities ----

    // ---- racks, modules and loot ----

    // ---- store, camp, happenings and unlocks ----

    // ---- settings, console, services and screens ----

    // Set, Get, Child, UIButton, Click and Bind(owner, field) as on branches i16a and i18a (to be kept once, from there, when merged).

    public static void Set(object target, string field, object value)
    {
        Field(target, field).SetValue(target, value);
    }

    public static T Get<T>(object target, string field)
    {
        return (T)Field(target, field).GetValue(target);
    }

    private static System.Reflection.FieldInfo Field(object target, string field)
    {
        const System.Reflection.BindingFlags Fields = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly;
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            System.Reflection.FieldInfo info = t.GetField(field, Fields) ?? t.GetField("<" + field + ">k__BackingField", Fields);
            if (info != null)
            {
                return info;
            }
        }
        throw new ArgumentException("No field " + field + " on " + target.GetType());
    }

    public static T Child<T>(GameObject parent, string name = null) where T : Component
    {
        var child = new GameObject(name ?? typeof(T).Name);
        child.transform.SetParent(parent.transform, false);
        return child.AddComponent<T>();
    }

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

    public static void Click(UIButton uiButton)
    {
        uiButton.button.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current) { button = UnityEngine.EventSystems.PointerEventData.InputButton.Left });
    }

    public static UnityEngine.InputSystem.InputAction Bind(object owner, string field, UnityEngine.InputSystem.InputActionMap map = null)
    {
        return Route(owner, field, "_inputActionButtonPairs", "InputActionButton", map ?? BasicManager<InputManager>.instance.GlobalActionMap, UnityEngine.InputSystem.InputActionType.Button);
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
