/*
 * Top-level game manager that holds the game version, the FMOD sound config and the current
 * GamePhase. On Start it subscribes a UI-visibility toggle input, starts loading the title
 * landscape, and sets the title phase and layout. The toggle flips IsUserInterfaceHidden only
 * while cheat mode is on. SetToTitleScreen is a coroutine that switches to the title once its
 * scene has loaded. OnDestroy removes the input subscription.
 */
using System;
using System.Collections;
using UnityEngine;

public class Game : BasicManager<Game>, IHasFMODSound
{
    // version of the game
    public int version;

    #region Sound

    [SerializeField] private FMODSoundConfig soundConfig;

    public event System.Action GamePhaseChanged;

    public FMODSoundConfig SoundConfig => soundConfig;

    public GamePhase GamePhase
    {
        get => _gamePhase;
        // Raises GamePhaseChanged on every assignment, even when the phase does not change.
        set
        {
            _gamePhase = value;
            GamePhaseChanged?.Invoke();
        }
    }

    /// <summary>
    /// Serialized backing field; a value set here directly, such as from the inspector, raises no
    /// event.
    /// </summary>
    [SerializeField] private GamePhase _gamePhase;

    #endregion

    #region CheatMode

    public event System.Action UserInterfaceVisibilityChanged; 
    [SerializeField] private InputActionButton _toggleUserInterfaceVisibilityInputAction;

    public bool IsUserInterfaceHidden
    {
        get => _isUserInterfaceHidden;
        // Raises UserInterfaceVisibilityChanged on every assignment, whether the value changes or
        // not.
        set
        {
            _isUserInterfaceHidden = value;
            UserInterfaceVisibilityChanged?.Invoke();
        }
    }

    [SerializeField] private bool _isUserInterfaceHidden;

    #endregion

    #region MonoManager Stuff

    public override void Start()
    {
        base.Start();
        _toggleUserInterfaceVisibilityInputAction.Performed += OnToggleUserInterfaceVisibility;
        
        // Starts the title landscape load as a coroutine on ScreenManager without waiting, so the
        // phase and layout below may be set while it is still loading.
        BasicManager<ScreenManager>.instance.StartCoroutine(BasicManager<ScreenManager>.instance.LoadTitleLandscape());
        instance.GamePhase = GamePhase.title;
        BasicManager<ScreenManager>.instance.SetToLayout(ScreenModeLeft.title, ScreenModeRight.title);

    }

    private void OnToggleUserInterfaceVisibility(InputActionButton inputAction)
    {
        // Ignored unless a valid CheatManager exists and cheat mode is on.
        if (BasicManager<CheatManager>.IsInstanceValid && BasicManager<CheatManager>.instance.CheatMode)
        {
            IsUserInterfaceHidden = !IsUserInterfaceHidden;
        }
    }
    
    #endregion

    #region Callbacks

    public IEnumerator SetToTitleScreen()
    {
        // Unlike Start, this waits for the scene load to finish before switching the layout and
        // phase.
        yield return StartCoroutine(BasicManager<SceneManager>.instance.LoadScene("titlelandscape", SceneType.permanent, UnityEngine.SceneManagement.LoadSceneMode.Additive));
        BasicManager<ScreenManager>.instance.SetToLayout(ScreenModeLeft.title, ScreenModeRight.title);
        GamePhase = GamePhase.title;
    }

    public void Quit()
    {
        Application.Quit();
    }
    
    #endregion
    
    public override void OnDestroy()
    {
        base.OnDestroy();
        // Removes the handler that Start added.
        _toggleUserInterfaceVisibilityInputAction.Performed -= OnToggleUserInterfaceVisibility;
    }
}
