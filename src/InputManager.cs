/*
 * Switches input between four controllers, enabling exactly one according to the current State.
 * The Start and Stop query methods hand the query object to the matching controller and change
 * state, and a stack lets callers enter a temporary state and return to the previous one. It also
 * tracks whether the player is using directional navigation or the pointer, hides the cursor while
 * navigating, and toggles automatic tooltips. Start enables the UI, Global and Game action maps
 * and subscribes to input, dev console and screen layout events. OnDestroy undoes these and clears
 * the selection.
 */
using System.Collections;
using System.Collections.Generic;
using DavidFDev.DevConsole;
using UnityEngine;
using UnityEngine.InputSystem;

public class InputManager : BasicManager<InputManager>
{
    /// <summary>
    /// Each value matches one controller in ChangeState.
    /// </summary>
    public enum State
    {
        Game,
        Targeting,
        TargetingModule,
        Confirmation
    }

    [SerializeField] private InputActionAsset _inputActionAsset;

    [field: SerializeField] public GameInputController GameInputController { get; private set; }
    [field: SerializeField] public QueryTargetInputController QueryTargetInputController { get; private set; }
    [field: SerializeField] public QueryTargetModuleInputController QueryTargetModuleInputController { get; private set; }
    [field: SerializeField] public QueryConfirmationInputController QueryConfirmationInputController { get; private set; }

    [Header("UI Actions")]
    [SerializeField] private InputActionButton _toggleTooltipAction;
    [SerializeField] private InputActionVector2 _navigateInputAction;
    [SerializeField] private InputActionVector2 _pointInputAction;

    /// <summary>
    /// _state is the state last set. The stack keeps the states that PushState replaced, for
    /// TryPopState.
    /// </summary>
    private State _state;
    private Stack<State> _stateStack = new Stack<State>();

    public InputTimer inputTimer;

    /// <summary>
    /// FindActionMap with true throws if no map has that name. Each property access looks the map
    /// up again.
    /// </summary>
    public InputActionMap UIActionMap => _inputActionAsset.FindActionMap("UI", true);
    public InputActionMap GlobalActionMap => _inputActionAsset.FindActionMap("Global", true);
    public InputActionMap GameActionMap => _inputActionAsset.FindActionMap("Game", true);
    public InputActionMap DebugModeActionMap => _inputActionAsset.FindActionMap("Debug Mode", true);

    private bool _isUsingNavigation;
    /// <summary>
    /// The setter raises NavigationModeChanged only when the value actually changes, so repeated
    /// assignments cost nothing.
    /// </summary>
    public bool IsUsingNavigation
    {
        get => _isUsingNavigation;
        private set
        {
            if (_isUsingNavigation != value)
            {
                _isUsingNavigation = value;
                NavigationModeChanged?.Invoke();
            }
        }
    }
    public event System.Action NavigationModeChanged;

    /// <summary>
    /// Tooltips start in automatic mode; each toggle press flips this value.
    /// </summary>
    private bool _showTooltipsAutomatically = true;

    public bool ShowTooltipsAutomatically
    {
        get => _showTooltipsAutomatically;
        private set
        {
            if (_showTooltipsAutomatically != value)
            {
                _showTooltipsAutomatically = value;
                ShowTooltipsAutomaticallyChanged?.Invoke();
            }
        }
    }
    public event System.Action ShowTooltipsAutomaticallyChanged;
    
    public void StartQueryTargeting(QueryTarget queryTarget)
    {
        QueryTargetInputController.QueryTarget = queryTarget;
        ChangeState(State.Targeting);
    }

    /// <summary>
    /// Always returns to Game, whatever state came before, and leaves the stack as it is.
    /// </summary>
    public void StopQueryTargeting()
    {
        QueryTargetInputController.QueryTarget = null;
        ChangeState(State.Game);
    }

    public void StartQueryTargetingModule(QueryTargetModule queryTarget)
    {
        ChangeState(State.TargetingModule);
        QueryTargetModuleInputController.QueryTarget = queryTarget;
    }

    /// <summary>
    /// The module controller's selection is carried over to the game controller before the query is
    /// dropped, so the game keeps the last selection.
    /// </summary>
    public void StopQueryTargetingModule()
    {
        GameInputController.Selected = QueryTargetModuleInputController.Selected;
        QueryTargetModuleInputController.QueryTarget = null;
        ChangeState(State.Game);
    }

    public void StartQueryConfirmation(QueryConfirmation queryConfirmation)
    {
        ChangeState(State.Confirmation);
        QueryConfirmationInputController.QueryConfirmationAction = queryConfirmation;
    }

    /// <summary>
    /// The game controller's selection is taken from the module controller here as well, and the
    /// state goes back to TargetingModule rather than Game.
    /// </summary>
    public void StopQueryConfirmation()
    {
        GameInputController.Selected = QueryTargetModuleInputController.Selected;
        QueryConfirmationInputController.QueryConfirmationAction = null;
        ChangeState(State.TargetingModule);
    }

    /// <summary>
    /// For example, in Game, PushState(Targeting) stores Game, and a later TryPopState restores
    /// Game. TryPopState on an empty stack does nothing.
    /// </summary>
    public void PushState(State state)
    {
        _stateStack.Push(_state);
        ChangeState(state);
    }

    public void TryPopState()
    {
        if (_stateStack.TryPop(out State state))
        {
            ChangeState(state);
        }
    }

    public override void Start()
    {
        base.Start();
        // F2 opens and closes the dev console. The Debug Mode map is not enabled here.
        DevConsole.SetToggleKey(Key.F2);
        UIActionMap.Enable();
        GlobalActionMap.Enable();
        GameActionMap.Enable();
        ChangeState(State.Game);
        // Parks the cursor at the screen origin on startup.
        Mouse.current.WarpCursorPosition(Vector2.zero);
        _navigateInputAction.Performed += OnNavigate;
        _pointInputAction.Performed += OnPoint;
        _toggleTooltipAction.Performed += OnToggleTooltip;
        DevConsole.OnConsoleOpened += OnDevConsoleOpened;
        DevConsole.OnConsoleClosed += OnDevConsoleClosed;
        ScreenManager.instance.screenLayoutChanged.AddListener(OnScreenLayoutChanged);
    }

    public override void OnDestroy()
    {
        ScreenManager.instance.screenLayoutChanged.RemoveListener(OnScreenLayoutChanged);
        DevConsole.OnConsoleOpened -= OnDevConsoleOpened;
        DevConsole.OnConsoleClosed -= OnDevConsoleClosed;
        _navigateInputAction.Performed -= OnNavigate;
        _pointInputAction.Performed -= OnPoint;
        _toggleTooltipAction.Performed -= OnToggleTooltip;
        
        UIActionMap.Disable();
        GlobalActionMap.Disable();
        GameActionMap.Disable();
        
        SelectionManager.ClearSelection();
        
        base.OnDestroy();
    }

    /// <summary>
    /// Only a change in the navigate value while in pointer mode starts the switch.
    /// StopAllCoroutines cancels a pending switch, along with any other coroutine on this
    /// component.
    /// </summary>
    private void OnNavigate(InputActionVector2 inputAction, Vector2 value, bool valueChanged)
    {
        if (valueChanged && !IsUsingNavigation)
        {
            StopAllCoroutines();
            StartCoroutine(EnableNavigationRoutine());
        }
    }

    private IEnumerator EnableNavigationRoutine()
    {
        // The point action is off for one frame around the cursor warp, so the warp is not
        // reported as pointer movement. Navigation mode is set only after the action is back on.
        _pointInputAction.IsEnabled = false;
        Cursor.visible = false;
        // Reset cursor position so that it doesn't override the selection when navigation mode is disabled
        Mouse.current.WarpCursorPosition(Vector2.zero);
        yield return null;
        _pointInputAction.IsEnabled = true;
        IsUsingNavigation = true;
    }

    /// <summary>
    /// Any change in pointer position while navigating brings the cursor back and leaves navigation
    /// mode.
    /// </summary>
    private void OnPoint(InputActionVector2 inputAction, Vector2 value, bool valueChanged)
    {
        if (valueChanged && IsUsingNavigation)
        {
            Cursor.visible = true;
            IsUsingNavigation = false;
        }
    }

    private void OnToggleTooltip(InputActionButton inputAction)
    {
        ShowTooltipsAutomatically = !ShowTooltipsAutomatically;
    }

    /// <summary>
    /// Game input is disabled while the dev console is open. Closing the console sets the game
    /// controller enabled again, whatever the current State is.
    /// </summary>
    private void OnDevConsoleOpened()
    {
        GameInputController.enabled = false;
    }

    private void OnDevConsoleClosed()
    {
        GameInputController.enabled = true;
    }

    private void OnScreenLayoutChanged()
    {
        var screenMode = ScreenManager.instance.CurrentScreenLayout.screenModeRight;

        // Game input is disabled while the right-hand screen shows credits, settings or feedback.
        if (screenMode is ScreenModeRight.credits or ScreenModeRight.settings or ScreenModeRight.feedback)
        {
            GameActionMap.Disable();
        }
        else
        {
            GameActionMap.Enable();
        }
    }

    /// <summary>
    /// Exactly one controller is enabled after each call. The stack is not touched here.
    /// </summary>
    private void ChangeState(State state)
    {
        _state = state;
        GameInputController.enabled = state == State.Game;
        QueryTargetInputController.enabled = state == State.Targeting;
        QueryTargetModuleInputController.enabled = state == State.TargetingModule;
        QueryConfirmationInputController.enabled = state == State.Confirmation;
    }
}
