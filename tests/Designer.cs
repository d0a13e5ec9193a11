using System;
using System.Collections;
using System.IO;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/// <summary>
/// The shared test helper: plays the designer's part. It starts the main scene through the host and builds
/// the designer's objects (prefabs, configurations, scene controls) in code, with their serialized fields
/// set as the inspector would, holding them under Resources paths where the game loads them.
/// </summary>
public static class Designer
{
    // ---- scene ----

    /// <summary>A fresh data folder, the main scene from the host, and its first frame.</summary>
    public static GameObject NewScene()
    {
        Environment.SetEnvironmentVariable("PROGRAM_DATA_PATH", Path.Combine(Path.GetTempPath(), "program-test-" + Guid.NewGuid()));
        GameObject root = ProgramHost.Setup();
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

    /// <summary>Sets a serialized field, or the field behind a [field: SerializeField] property, as the inspector does.</summary>
    public static T SetSerialized<T>(T target, string name, object value)
    {
        SerializedField(target, name).SetValue(target, value);
        return target;
    }

    private static FieldInfo SerializedField(object target, string name)
    {
        const BindingFlags any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo field = t.GetField(name, any) ?? t.GetField("<" + name + ">k__BackingField", any);
            if (field != null)
            {
                return field;
            }
        }
        throw new MissingFieldException(target.GetType().Name, name);
    }

    /// <summary>
    /// An input action in a map of the scene's input asset (Global unless given; enabled as its map is), routed by
    /// an InputRouter to the button action in the owner's serialized field, as the designer binds a key; give it
    /// input with Give(1f).
    /// </summary>
    public static InputAction Bind(object owner, string field, InputActionMap map = null)
    {
        var button = (InputActionButton)SerializedField(owner, field).GetValue(owner);
        InputAction action = (map ?? BasicManager<InputManager>.instance.GlobalActionMap).AddAction(field, InputActionType.Button);
        action.Enable();
        var routerObject = new GameObject("InputRouter " + field);
        routerObject.SetActive(false);
        InputRouter router = routerObject.AddComponent<InputRouter>();
        var pairs = (IList)SerializedField(router, "_inputActionButtonPairs").GetValue(router);
        object pair = Activator.CreateInstance(pairs.GetType().GetGenericArguments()[0], true);
        SetSerialized(pair, "InputActionReference", InputActionReference.Create(action));
        SetSerialized(pair, "InputActionButton", button);
        pairs.Add(pair);
        routerObject.SetActive(true);
        return action;
    }

    /// <summary>The canvas of a screen half, shown with the half, to hold its controls (hidden while they are built).</summary>
    public static Transform ScreenCanvas(ScreenHalf half)
    {
        var canvas = new GameObject(half.name + " canvas");
        canvas.SetActive(false);
        canvas.transform.SetParent(half.transform, false);
        half.screenHalfCanvas = canvas.AddComponent<ScreenHalfCanvas>();
        return canvas.transform;
    }

    /// <summary>A child object holding the given control.</summary>
    public static T Control<T>(Transform parent, string name) where T : Component
    {
        var control = new GameObject(name);
        control.transform.SetParent(parent, false);
        return control.AddComponent<T>();
    }

    /// <summary>A UI button with its sound config; with a specificity, the button's onClick calls the specificity's Click.</summary>
    public static UIButton UIButton(Transform parent, string name, Type specificity = null)
    {
        Button button = Control<Button>(parent, name);
        UIButton uiButton = button.gameObject.AddComponent<UIButton>();
        uiButton.button = button;
        SetSerialized(uiButton, "fMODSoundConfig", button.gameObject.AddComponent<FMODSoundConfig>());
        if (specificity != null)
        {
            uiButton.specificity = SetSerialized((UIButtonSpecificity)button.gameObject.AddComponent(specificity), "_uiButton", uiButton);
            button.onClick.AddListener(uiButton.specificity.Click);
        }
        return uiButton;
    }

    /// <summary>A left click on a UI button, as the event system hands it on.</summary>
    public static void Click(UIButton uiButton)
    {
        uiButton.button.OnPointerClick(new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left });
    }

    /// <summary>The feedback form on the left feedback screen: text and email fields, cancel and submit, and the status panel with continue.</summary>
    public static (TMP_InputField text, UIButton submit) FeedbackForm()
    {
        FeedbackScreenLeft form = Control<FeedbackScreenLeft>(ScreenCanvas(BasicManager<ScreenManager>.instance.FeedbackLeft), "FeedbackForm");
        Transform formPanel = Control<RectTransform>(form.transform, "FormPanel");
        Transform statusPanel = Control<RectTransform>(form.transform, "StatusPanel");
        SetSerialized(form, "_formPanel", formPanel.gameObject);
        SetSerialized(form, "_textInput", Control<TMP_InputField>(formPanel, "Text"));
        SetSerialized(form, "_emailInput", Control<TMP_InputField>(formPanel, "Email"));
        SetSerialized(form, "_cancelButton", UIButton(formPanel, "Cancel"));
        SetSerialized(form, "_submitButton", UIButton(formPanel, "Submit"));
        SetSerialized(form, "_statusPanel", statusPanel.gameObject);
        SetSerialized(form, "_statusLocalizedDisplay", Control<LocalizedDisplay>(statusPanel, "Status"));
        SetSerialized(form, "_continueButton", UIButton(statusPanel, "Continue"));
        return (formPanel.Find("Text").GetComponent<TMP_InputField>(), formPanel.Find("Submit").GetComponent<UIButton>());
    }

    /// <summary>The data collection toggle (the analytics manager's), whose change the designer hands to the manager.</summary>
    public static Toggle AnalyticsToggle()
    {
        AnalyticsManager.instance.toggle.onValueChanged.AddListener(AnalyticsManager.instance.ToggleAnalyticsTransmission);
        return AnalyticsManager.instance.toggle;
    }

    /// <summary>A game cycle of the progression, held by the progression manager, needing the given successful runs.</summary>
    public static GameCycle Cycle(float successfulRunsToUnlock)
    {
        GameCycle cycle = Control<GameCycle>(BasicManager<ProgressionManager>.instance.transform, "Cycle");
        cycle.CycleData = ScriptableObject.CreateInstance<GameCycleData>();
        cycle.CycleData.SuccessfulRunsToUnlock = successfulRunsToUnlock;
        BasicManager<ProgressionManager>.instance.Cycles.Add(cycle);
        return cycle;
    }

    /// <summary>
    /// The settings screen's controls: the settings menu (game, data and Twitch riders, its buttons, toggles and
    /// fields; clear data in the data segment, quit run as the exit run button), the music volume slider (bus
    /// "bus:/Music", stored as "MusicVolume") and the game speed slider (0 to 2).
    /// </summary>
    public static (Slider music, Slider speed, Toggle colourBlind, UIButton clearData, UIButton quitRun) SettingsControls()
    {
        Transform canvas = ScreenCanvas(BasicManager<ScreenManager>.instance.settingsScreen);
        SettingsMenu menu = Control<SettingsMenu>(canvas, "SettingsMenu");
        foreach (string rider in new[] { "GameSettings", "DataSettings", "TwitchSettings" })
        {
            UIButton riderButton = UIButton(menu.transform, rider, typeof(SettingsMenuRider));
            SetSerialized(riderButton.specificity, "_settingsMenu", menu);
            SetSerialized(riderButton.specificity, "_facePlace", Control<Image>(riderButton.transform, "FacePlate"));
            SetSerialized(riderButton.gameObject.AddComponent<SelectableUI>(), "_runtimeSet", BasicManager<InputManager>.instance.GameInputController.SelectionRuntimeSet);
            SetSerialized(menu, "_rider" + rider, riderButton.specificity);
        }
        Transform clearDataSegment = Control<RectTransform>(menu.transform, "ClearDataSegment");
        SetSerialized(menu, "_clearDataSegment", clearDataSegment.gameObject);
        SetSerialized(menu, "_dataCollectionSegment", Control<RectTransform>(menu.transform, "DataCollectionSegment").gameObject);
        SetSerialized(menu, "_closeButton", UIButton(menu.transform, "Close"));
        SetSerialized(menu, "_exitRunButton", UIButton(menu.transform, "QuitRun", typeof(UIButtonSpecificitySettingsQuitRun)));
        SetSerialized(menu, "_abandonRunButton", UIButton(menu.transform, "AbandonRun", typeof(UIButtonSpecificitySettingsAbandonRun)));
        foreach (string toggle in new[] { "_fullScreenToggle", "_colorBlindModeToggle", "_fullControlToggle", "_twitchToggle" })
        {
            SetSerialized(menu, toggle, Control<Toggle>(menu.transform, toggle));
        }
        SetSerialized(menu, "_twitchChannelNameInputField", Control<TMP_InputField>(menu.transform, "TwitchChannelName"));
        SetSerialized(menu, "_twitchChannelTokenInputField", Control<TMP_InputField>(menu.transform, "TwitchChannelToken"));
        Slider music = Control<Slider>(canvas, "MusicVolume");
        SetSerialized(SetSerialized(SetSerialized(music.gameObject.AddComponent<VolumeSlider>(), "_slider", music), "_busName", "bus:/Music"), "_playerPrefsKey", "MusicVolume");
        Slider speed = Control<Slider>(canvas, "GameSpeed");
        speed.maxValue = 2f;
        SetSerialized(speed.gameObject.AddComponent<GameSpeedSlider>(), "_slider", speed);
        return (music, speed, menu.transform.Find("_colorBlindModeToggle").GetComponent<Toggle>(),
            UIButton(clearDataSegment, "ClearData", typeof(UIButtonSpecificitySettingsClearData)), menu.transform.Find("QuitRun").GetComponent<UIButton>());
    }
}
