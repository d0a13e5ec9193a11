/*
 * Shows the title menu's continue and new-game buttons according to progression, savegame,
 * presentation-mode and cheat state, and starts the saved run when continue is clicked. OnEnable
 * refreshes once and subscribes to the three change sources plus the click. OnDisable removes the
 * same handlers, so re-enabling does not stack them.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleScreenRightMenu : MonoBehaviour
{
    [Header("Scene References")]
    [SerializeField] private SavegameManager _savegameManager;
    [SerializeField] private CheatManager _cheatManager;
    [SerializeField] private ProgressionManager _progressionManager;
    [SerializeField] private PresentationModeManager _presentationModeManager;
    
    [Header("Buttons")]
    [SerializeField] private Button _continueGameButton;
    [SerializeField] private Button _newGameButton;
    [SerializeField] private Button _battlegroundButton;

    // ---
    
    private bool IsContinueButtonVisible => _progressionManager.HasPlayedTutorial && 
                                            _savegameManager.HasSaveGame && 
                                            (!ScopeManager.instance.IsPresentationMode || 
                                            _cheatManager.CheatMode);

    /// <summary>
    /// Same rule as continue but without the savegame check: the tutorial is played, and either
    /// presentation mode is off or cheat mode is on.
    /// </summary>
    private bool IsNewGameButtonVisible => _progressionManager.HasPlayedTutorial && 
                                           (!ScopeManager.instance.IsPresentationMode || 
                                           _cheatManager.CheatMode); 
    
    // ---

    protected void OnEnable()
    {
        // Refreshes first, so the buttons are correct before any change event arrives.
        RefreshButtonActivation();

        _progressionManager.progressionChanged.AddListener(RefreshButtonActivation);
        _savegameManager.SaveGameChanged.AddListener(RefreshButtonActivation);
        _cheatManager.ToggledCheatMode += RefreshButtonActivation;

        _continueGameButton.onClick.AddListener(OnContinueButtonClicked);
    }
    
    protected void OnDisable()
    {
        _progressionManager.progressionChanged.RemoveListener(RefreshButtonActivation);
        _savegameManager.SaveGameChanged.RemoveListener(RefreshButtonActivation);
        _cheatManager.ToggledCheatMode -= RefreshButtonActivation;
        
        _continueGameButton.onClick.RemoveListener(OnContinueButtonClicked);
    }

    // ---

    private void RefreshButtonActivation()
    {
        _continueGameButton.gameObject.SetActive(IsContinueButtonVisible);
        _newGameButton.gameObject.SetActive(IsNewGameButtonVisible);
    }

    // ---

    private void OnContinueButtonClicked()
    {
        // Started on Game.instance because coroutines stop on an inactive GameObject, and the next
        // line deactivates this menu.
        Game.instance.StartCoroutine(RunManager.instance.LoadAndStartRun());
        gameObject.SetActive(false);
    }
}
