/*
 * Drives a tabbed settings screen. Three rider buttons pick which of three object groups is shown,
 * while toggles and input fields write display, accessibility, control and Twitch settings to
 * PlayerPrefs or to the owning managers. Listeners are wired in OnEnable and removed in OnDisable,
 * and Start then loads the stored values into the controls. Changing the active rider raises
 * OnRiderChanged so each SettingsMenuRider recolours itself, then UpdateUiVisibility shows or
 * hides segments and buttons by game phase and platform. The Twitch channel name and token reach
 * the Twitch manager only when the close button is pressed.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SettingsMenu : MonoBehaviour
{
    /// <summary>
    /// Raised after the active rider is stored but before visibility is refreshed;
    /// SettingsMenuRider instances subscribe to recolour their tab.
    /// </summary>
    public event System.Action OnRiderChanged;

    /// <summary>
    /// The full-screen choice is stored as the string form of a bool and read back with bool.Parse
    /// in Start.
    /// </summary>
    public const string FullScreenPlayerPrefsKey = "isFullScreen";

    /// <summary>
    /// Each list is shown only while its matching rider is active; RefreshRiderObjects switches a
    /// whole list on or off at once.
    /// </summary>
    [SerializeField]
    private List<GameObject> _gameObjectsOfRiderGameSettings = new List<GameObject>();
    [SerializeField]
    private List<GameObject> _gameObjectsOfRiderDataSettings = new List<GameObject>();
    [SerializeField]
    private List<GameObject> _gameObjectsOfRiderTwitchSettings = new List<GameObject>();

    /// <summary>
    /// The serialized start value does not survive enabling, because OnEnable always selects the
    /// game settings rider.
    /// </summary>
    [Header("Riders")]
    [SerializeField]
    private SettingsMenuRider _currentlyActiveRider;
    [SerializeField]
    private SettingsMenuRider _riderGameSettings;
    [SerializeField]
    private SettingsMenuRider _riderDataSettings;
    [SerializeField]
    private SettingsMenuRider _riderTwitchSettings;
    [SerializeField]
    private GameObject _dataCollectionSegment;
    [SerializeField]
    private GameObject _clearDataSegment;

    [Header("Buttons")]
    [SerializeField]
    private UIButton _closeButton;
    [SerializeField]
    private UIButton _exitRunButton;
    [SerializeField]
    private UIButton _abandonRunButton;

    [Header("Toggles")]
    [SerializeField]
    private Toggle _fullScreenToggle;
    [SerializeField]
    private Toggle _colorBlindModeToggle;
    [SerializeField]
    private Toggle _fullControlToggle;

    [Header("Twitch")] 
    [SerializeField]
    private Toggle _twitchToggle;
    [SerializeField] 
    private TMP_InputField _twitchChannelNameInputField;
    [SerializeField]
    private TMP_InputField _twitchChannelTokenInputField;

    /// <summary>
    /// These are deactivated on Steam Deck each time visibility is refreshed, and nothing in this
    /// class turns them back on.
    /// </summary>
    [Header("SteamOS")]
    [SerializeField] private List<GameObject> _gameObjectsHiddenInSteamOS = new List<GameObject>();

    public SettingsMenuRider CurrentlyActiveRider
    {
        get => _currentlyActiveRider;
        set
        {
            // Reselecting the current rider does nothing: it plays no sound, raises no event and
            // does no refresh.
            if (value != _currentlyActiveRider)
            {
                _currentlyActiveRider = value;
                // The sound plays on the newly chosen rider's button, not on the previous one.
                _currentlyActiveRider.UIButton.SoundConfig.Play("click");
                
                // The event fires before UpdateUiVisibility, so riders recolour against the value
                // that has just been stored.
                OnRiderChanged?.Invoke();
                UpdateUiVisibility();
            }
        }
    }

    private void OnEnable()
    {
        _riderGameSettings.Button.onClick.AddListener(OnRiderGameSettingsButtonClicked);
        _riderDataSettings.Button.onClick.AddListener(OnRiderDataSettingsButtonClicked);
        _riderTwitchSettings.Button.onClick.AddListener(OnRiderTwitchSettingsButtonClicked);
        _closeButton.button.onClick.AddListener(OnCloseButtonClicked);

        _fullScreenToggle.onValueChanged.AddListener(OnFullScreenToggleValueChanged);
        _fullControlToggle.onValueChanged.AddListener(OnFullControlToggleValueChanged);
        _colorBlindModeToggle.onValueChanged.AddListener(OnColorBlindModeToggleValueChanged);
        _twitchToggle.onValueChanged.AddListener(OnTwitchToggleValueChanged);
        
        // If the game rider is already active, the setter skips its refresh, so the explicit
        // UpdateUiVisibility below is what updates the segments for the current phase. If the
        // rider does change, visibility is refreshed twice.
        CurrentlyActiveRider = _riderGameSettings;
        UpdateUiVisibility();
    }

    private void Start()
    {
        // OnEnable runs before Start, so the listeners are already attached. Assigning isOn
        // therefore invokes the change handlers whenever the stored value differs from the
        // toggle's serialized state, which re-saves the pref and applies Screen.fullScreen.
        _fullScreenToggle.isOn = bool.Parse(PlayerPrefs.GetString(FullScreenPlayerPrefsKey, "true"));
        _colorBlindModeToggle.isOn = BasicManager<AccessibilityManager>.instance.IsColorBlindModeEnabled;
        // Uses the same string-bool scheme as full screen, with a literal key and false as the
        // default.
        _fullControlToggle.isOn = bool.Parse(PlayerPrefs.GetString("fullControlMode", "false"));
        
        _twitchToggle.isOn = BasicManager<TwitchManager>.instance.IsIntegrationEnabled;
        _twitchChannelNameInputField.text = BasicManager<TwitchManager>.instance.ChannelName;
        _twitchChannelTokenInputField.text = BasicManager<TwitchManager>.instance.ChannelToken;
    }

    /// <summary>
    /// True only on the title screen, with a savegame manager present and either a save or a played
    /// tutorial. The single | evaluates both sides, so the progression manager is queried even when
    /// a save exists.
    /// </summary>
    private bool IsClearDataSegmentVisible()
    {
        return BasicManager<Game>.instance.GamePhase == GamePhase.title 
               && BasicManager<SavegameManager>.IsInstanceValid 
               && (BasicManager<SavegameManager>.instance.HasSaveGame 
                   | BasicManager<ProgressionManager>.instance.HasPlayedTutorial);
    }

    private void UpdateUiVisibility()
    {
        GamePhase gamePhase = BasicManager<Game>.instance.GamePhase;
        // Data collection options appear only on the title screen. The exit and abandon run
        // buttons appear only during gameplay, and abandon is also hidden while a tutorial manager
        // exists.
        _dataCollectionSegment.SetActive(gamePhase == GamePhase.title);
        _clearDataSegment.SetActive(IsClearDataSegmentVisible());
        _exitRunButton.gameObject.SetActive(gamePhase == GamePhase.gamePlay);
        _abandonRunButton.gameObject.SetActive(gamePhase == GamePhase.gamePlay && 
                                               !BasicManager<TutorialManager>.IsInstanceValid);

        RefreshRiderObjects();

        // This runs after RefreshRiderObjects, so an object listed both in a rider group and here
        // stays hidden on Steam Deck.
        if (PlatformManager.ActivePlatform == PlatformManager.Platform.SteamDeck)
        {
            foreach(GameObject gameObject in _gameObjectsHiddenInSteamOS)
            {
                gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Exactly one group is switched on when the active rider matches one of the three; for any
    /// other rider, nothing is changed.
    /// </summary>
    private void RefreshRiderObjects()
    {
        if (CurrentlyActiveRider == _riderGameSettings)
        {
            SetRiderGameObjectsActive(_gameObjectsOfRiderGameSettings, true);
            SetRiderGameObjectsActive(_gameObjectsOfRiderDataSettings, false);
            SetRiderGameObjectsActive(_gameObjectsOfRiderTwitchSettings, false);
        }
        else if(CurrentlyActiveRider == _riderDataSettings)
        {
            SetRiderGameObjectsActive(_gameObjectsOfRiderGameSettings, false);
            SetRiderGameObjectsActive(_gameObjectsOfRiderDataSettings, true);
            SetRiderGameObjectsActive(_gameObjectsOfRiderTwitchSettings, false);
        }
        else if (CurrentlyActiveRider == _riderTwitchSettings)
        {
            SetRiderGameObjectsActive(_gameObjectsOfRiderTwitchSettings, true);
            SetRiderGameObjectsActive(_gameObjectsOfRiderGameSettings, false);
            SetRiderGameObjectsActive(_gameObjectsOfRiderDataSettings, false);
        }
    }

    private void SetRiderGameObjectsActive(List<GameObject> gameObjects, bool isActive)
    {
        foreach (GameObject gameObject in gameObjects)
        {
            gameObject.SetActive(isActive);
        }
    }

    private void OnRiderGameSettingsButtonClicked() => CurrentlyActiveRider = _riderGameSettings;
    private void OnRiderDataSettingsButtonClicked() => CurrentlyActiveRider = _riderDataSettings;
    private void OnRiderTwitchSettingsButtonClicked() => CurrentlyActiveRider = _riderTwitchSettings;
    
    /// <summary>
    /// Navigates back first, then pushes the typed channel name and token to the Twitch manager.
    /// Credentials are forwarded only here, not while they are being typed.
    /// </summary>
    private void OnCloseButtonClicked()
    {
        BasicManager<ScreenManager>.instance.ReturnToPreviousLayout();

        BasicManager<TwitchManager>.instance.UpdateCredentials(_twitchChannelNameInputField.text, _twitchChannelTokenInputField.text);
    }

    private void OnColorBlindModeToggleValueChanged(bool isOn) => BasicManager<AccessibilityManager>.instance.IsColorBlindModeEnabled = isOn;

    /// <summary>
    /// Persists the choice and applies it immediately; Start reads the same key.
    /// </summary>
    private void OnFullScreenToggleValueChanged(bool isOn)
    {
        PlayerPrefs.SetString(FullScreenPlayerPrefsKey, isOn.ToString());
        Screen.fullScreen = isOn;
    }

    private void OnFullControlToggleValueChanged(bool isOn) => PlayerPrefs.SetString("fullControlMode", isOn.ToString());
    private void OnTwitchToggleValueChanged(bool isOn) => BasicManager<TwitchManager>.instance.IsIntegrationEnabled = isOn;

    /// <summary>
    /// Mirrors OnEnable, so disabling and re-enabling the menu never stacks duplicate listeners.
    /// </summary>
    private void OnDisable()
    {
        _riderGameSettings.Button.onClick.RemoveListener(OnRiderGameSettingsButtonClicked);
        _riderDataSettings.Button.onClick.RemoveListener(OnRiderDataSettingsButtonClicked);
        _riderTwitchSettings.Button.onClick.RemoveListener(OnRiderTwitchSettingsButtonClicked);
        _closeButton.button.onClick.RemoveListener(OnCloseButtonClicked);

        _fullScreenToggle.onValueChanged.RemoveListener(OnFullScreenToggleValueChanged);
        _fullControlToggle.onValueChanged.RemoveListener(OnFullControlToggleValueChanged);
        _colorBlindModeToggle.onValueChanged.RemoveListener(OnColorBlindModeToggleValueChanged);
        _twitchToggle.onValueChanged.RemoveListener(OnTwitchToggleValueChanged);
    }
}
