/*
 * Switches the left and right screen halves according to a layout of two mode enums. Assigning
 * CurrentScreenLayout disables every half and enables the one mapped for each side, then raises
 * screenLayoutChanged. SetToLayout pushes the outgoing layout and the current input selection onto
 * two stacks. ReturnToPreviousLayout pops them, but only from the settings, credits, character
 * selection or feedback layouts. A settings input action, bound in OnEnable and unbound in
 * OnDisable, opens settings or returns from them. LoadTitleLandscape swaps all tracked scenes for
 * the title landscape.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using Debug = UnityEngine.Debug;

/// <summary>
/// A reference type pushed onto the layout stack as is; SetToLayout builds a new instance on each
/// call, so stack entries are never shared.
/// </summary>
[Serializable]
public class ScreenLayout
{
    /// <summary>
    /// Keeps values that were serialised under the old field name.
    /// </summary>
    [FormerlySerializedAs("screenModeleft")]
    public ScreenModeLeft screenModeLeft;

    public ScreenModeRight screenModeRight;
}

public class ScreenManager : BasicManager<ScreenManager>
{
    // EVENTS

    public UnityEvent screenLayoutChanged = new UnityEvent();

    // SERIALIZED

    [SerializeField]
    private InputActionButton _toggleSettingsInputAction;

    [Header("Left Screens")]
    public TitleScreenLeft titleScreenLeft;

    public ScreenHalf prologueScreenLeft;
    public ScreenHalf characterSelectionLeft;

    public StoryScreen storyScreen;

    public ModularScreen modularScreen;

    public ScreenHalf InputScreen;
    public ScreenHalf FeedbackLeft;

    [Header("Right Screens")]
    public TitleScreenRight titleScreenRight;

    public ScreenHalf prologueScreenRight;
    public ScreenHalf characterSelectionRight;

    [FormerlySerializedAs("difficulitySelectionRight")]
    public ScreenHalf difficultySelectionRight;

    public UnlockScreen unlockScreen;
    public LevelScreen levelScreen;
    public CampScreen campScreen;
    public BattleScreen battleScreen;

    public ScreenHalfEvent lootScreen;

    public SettingsScreen settingsScreen;
    public ScreenHalf creditsScreen;

    public ScreenHalfEvent eventScreenRight;
    public ScreenHalf FeedbackRight;

    /// <summary>
    /// Because this field is serialised, the starting layout comes from the inspector, and Unity
    /// assigns it directly without running the setter.
    /// </summary>
    [SerializeField]
    private ScreenLayout _currentLayout;

    // NON-SERIALIZED
    private Stack<ScreenLayout> _screenLayoutStack = new Stack<ScreenLayout>();
    /// <summary>
    /// The two stacks are independent: a selectable is pushed only when one is selected, so their
    /// depths can differ.
    /// </summary>
    private Stack<Selectable> _selectableStack = new Stack<Selectable>();

    /// <summary>
    /// Returning is only allowed from these four right-side modes; every other layout ignores
    /// ReturnToPreviousLayout.
    /// </summary>
    private bool CanReturn
    {
        get
        {
            return _currentLayout.screenModeRight == ScreenModeRight.settings
                   || _currentLayout.screenModeRight == ScreenModeRight.credits
                   || _currentLayout.screenModeRight == ScreenModeRight.characterSelection
                   || _currentLayout.screenModeRight == ScreenModeRight.feedback;
        }
    }

    // METHODS

    public ScreenLayout CurrentScreenLayout
    {
        get { return _currentLayout; }
        set
        {
            // Every known half is disabled first, then the one mapped by the mode is enabled, so
            // exactly one half per side is active.
            _currentLayout = value;

            // TURN ALL LEFT SCREENS OF
            titleScreenLeft.enabled = false;
            // The prologue halves come with the prologue scene: unset before it loads, gone after.
            if (prologueScreenLeft)
                prologueScreenLeft.enabled = false;
            characterSelectionLeft.enabled = false;
            storyScreen.enabled = false;
            modularScreen.enabled = false;
            InputScreen.enabled = false;
            FeedbackLeft.enabled = false;

            // GetScreen can return null for prologue before that scene loads; Unity's bool check
            // then skips enabling.
            if (GetScreen(_currentLayout.screenModeLeft))
                GetScreen(_currentLayout.screenModeLeft).enabled = true;

            // TURN ALL RIGHT SCREENS OF
            titleScreenRight.enabled = false;
            if (prologueScreenRight)
                prologueScreenRight.enabled = false;
            characterSelectionRight.enabled = false;
            difficultySelectionRight.enabled = false;
            unlockScreen.enabled = false;
            levelScreen.enabled = false;
            battleScreen.enabled = false;
            lootScreen.enabled = false;
            campScreen.enabled = false;
            eventScreenRight.enabled = false;
            settingsScreen.enabled = false;
            creditsScreen.enabled = false;
            FeedbackRight.enabled = false;

            if (GetScreen(_currentLayout.screenModeRight))
                GetScreen(_currentLayout.screenModeRight).enabled = true;

            screenLayoutChanged.Invoke();
        }
    }

    /// <summary>
    /// Every tracked scene is unloaded first, including permanent ones, since UnloadAllScenes does
    /// not filter by type.
    /// </summary>
    public IEnumerator LoadTitleLandscape()
    {
        yield return StartCoroutine(BasicManager<SceneManager>.instance.UnloadAllScenes());
        yield return StartCoroutine(BasicManager<SceneManager>.instance.LoadScene(
            "titlelandscape", SceneType.permanent));
    }

    public void SetToLayout(ScreenModeLeft leftMode, ScreenModeRight rightMode)
    {
        var layout = new ScreenLayout
        {
            screenModeLeft = leftMode,
            screenModeRight = rightMode,
        };

        if (layout != null)
        {
            if (CurrentScreenLayout != null)
            {
                // The outgoing layout is pushed on every call, even when the new layout equals it,
                // so the stack grows with each call and shrinks only through
                // ReturnToPreviousLayout.
                _screenLayoutStack.Push(CurrentScreenLayout);
            }
            if (BasicManager<InputManager>.instance.GameInputController.Selected != null)
            {
                _selectableStack.Push(BasicManager<InputManager>.instance.GameInputController.Selected);
            }
            // The assignment runs the property setter, which switches the screen halves and raises
            // screenLayoutChanged.
            CurrentScreenLayout = layout;
        }
        else
        {
            Debug.LogError("No layout found for " + leftMode + " " + rightMode);
        }
    }

    public void ReturnToPreviousLayout()
    {
        if (CanReturn)
        {
            // Leaving character selection destroys the salvaged module instance that the selection
            // screen created.
            if (_currentLayout.screenModeRight == ScreenModeRight.characterSelection)
            {
                BasicManager<PlayerCharacterSelectionManager>.instance.DestroyInstanceOfSalvagedModule();
            }
            // TryPop returns false on an empty stack; the layout then stays as it is and no input
            // state is popped.
            if (_screenLayoutStack.TryPop(out ScreenLayout previousLayout))
            {
                CurrentScreenLayout = previousLayout;
                // Each popped layout also pops an input state, matching the PushState done before
                // settings are opened.
                BasicManager<InputManager>.instance.TryPopState();
            }

            // The selection is restored even if no layout was popped.
            if (_selectableStack.TryPop(out Selectable s))
            {
                // Restore the screen's previously selected selectable
                BasicManager<InputManager>.instance.GameInputController.ForceSelection(s);
            }
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // Subscribed here and removed in OnDisable, so a disabled manager ignores the toggle.
        _toggleSettingsInputAction.Performed += OnToggleSettings;
    }

    protected override void OnDisable()
    {
        _toggleSettingsInputAction.Performed -= OnToggleSettings;

        base.OnDisable();
    }

    private void OnToggleSettings(InputActionButton inputAction)
    {
        // Example: on story and level selection, the toggle pushes the Game input state and opens
        // input and settings; pressing it again pops back to story and level selection. The toggle
        // does nothing during the prologue.
        if (_currentLayout.screenModeRight == ScreenModeRight.settings
            || _currentLayout.screenModeRight == ScreenModeRight.feedback)
        {
            ReturnToPreviousLayout();
        }
        else if (_currentLayout.screenModeRight != ScreenModeRight.prologue)
        {
            BasicManager<InputManager>.instance.PushState(InputManager.State.Game);
            SetToLayout(ScreenModeLeft.input, ScreenModeRight.settings);
        }
    }

    /// <summary>
    /// The side is resolved through the current layout, so this returns whatever half is active on
    /// that side.
    /// </summary>
    public ScreenHalf GetScreen(ScreenSide side)
    {
        if (side == ScreenSide.left)
        {
            return GetScreen(CurrentScreenLayout.screenModeLeft);
        }

        return GetScreen(CurrentScreenLayout.screenModeRight);
    }

    public ScreenHalf GetScreen(ScreenModeLeft screen)
    {
        // Any left mode not listed falls back to the title half.
        switch (screen)
        {
            case ScreenModeLeft.title:
                return titleScreenLeft;

            case ScreenModeLeft.prologue:
                return prologueScreenLeft;

            case ScreenModeLeft.characterSelection:
                return characterSelectionLeft;

            case ScreenModeLeft.story:
                return storyScreen;

            case ScreenModeLeft.modular:
                return modularScreen;
            case ScreenModeLeft.input:
                return InputScreen;
            case ScreenModeLeft.feedback:
                return FeedbackLeft;
        }
        // else
        return titleScreenLeft;
    }

    public ScreenHalf GetScreen(ScreenModeRight screen)
    {
        // Any right mode not listed falls back to the battle screen; prologue can return null if
        // its half is unset.
        switch (screen)
        {
            case ScreenModeRight.title:
                return titleScreenRight;

            case ScreenModeRight.prologue:
                return prologueScreenRight;

            case ScreenModeRight.characterSelection:
                return characterSelectionRight;

            case ScreenModeRight.difficultySelection:
                return difficultySelectionRight;

            case ScreenModeRight.unlock:
                return unlockScreen;

            case ScreenModeRight.levelSelection:
                return levelScreen;

            case ScreenModeRight.camp:
                return campScreen;

            case ScreenModeRight.battle:
                return battleScreen;

            case ScreenModeRight.loot:
                return lootScreen;

            case ScreenModeRight.events:
                return eventScreenRight;

            case ScreenModeRight.settings:
                return settingsScreen;

            case ScreenModeRight.credits:
                return creditsScreen;
            case ScreenModeRight.feedback:
                return FeedbackRight;
        }
        // else
        return battleScreen;
    }
}
