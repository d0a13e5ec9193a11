/*
 * Drives the unlock half of the screen after a won run. BeginUnlock is the entry coroutine: it
 * switches the layout and records the win stats. Unless unlock mode is AllUnlocked, it then runs
 * AdvanceModuleUnlock and afterwards AdvanceCharacterUnlock, each counting the run's score down
 * one point per blip while pushing progression forward, and then saves. CanBeExited stays false
 * during the countdown so that listeners can hold the player on the screen. ExitUnlockScreen tears
 * down the run and returns to character selection, and every module in the ModuleRack is destroyed
 * when the screen is disabled.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using Cinemachine;
using DG.Tweening;

public class UnlockScreen : ScreenHalf, IHasFMODSound
{
    [SerializeField] private FMODSoundConfig _fMODSoundConfig;
    public FMODSoundConfig SoundConfig {get { return _fMODSoundConfig; }}

    public ModuleRack ModuleRack;
    [SerializeField] private bool _canBeExited;
    /// <summary>
    /// The setter raises CanBeExitedChanged on every assignment, even when the value does not
    /// change.
    /// </summary>
    public bool CanBeExited 
    {
        get { return this._canBeExited; } 
        set 
        {
            this._canBeExited = value;
            CanBeExitedChanged?.Invoke(); 
        }
    }
    public event System.Action CanBeExitedChanged;

    [Header("CharacterPreviews")]
    [SerializeField] private UnlockScreenCharacterPreview _preview1;
    [SerializeField] private UnlockScreenCharacterPreview _preview2;
    [SerializeField] private UnlockScreenCharacterPreview _preview3;


    [Header("Displays")]
    [SerializeField] private CanvasGroup _canvasGroupScoreDisplay;
    [SerializeField] private TextMeshProUGUI _scoreDisplay;
    /// <summary>
    /// Countdown text color while points go to modules, as opposed to the character cycle below.
    /// </summary>
    [SerializeField] private Color _scoreDisplayColorModules;
    [SerializeField] private Color _scoreDisplayColorCharacter;

    [Header("Animations")]
    [SerializeField] private float _waitBeforeApplicationOfModulePoints = 0.8f;
    [SerializeField] private float _waitBeforeApplicationOfCharacterPoints = 0.8f;
    [SerializeField] private Vector3 _incrementPunchScale = new Vector3(1.0f, 1.0f, 0.0f);
    /// <summary>
    /// Serves both as the punch duration and as the pause between counted points. A score of N
    /// therefore takes about N times this in the module phase, and up to that in the character
    /// phase.
    /// </summary>
    [SerializeField] private float _blipDuration = 0.06f;

    protected override void OnEnable()
    {
        base.OnEnable();
        
        // The rack stays hidden until BeginUnlock decides that points are to be applied.
        this.ModuleRack.rackUI.gameObject.SetActive(false);
        
        // Restores the score display, which AdvanceCharacterUnlock fades to zero when it ends.
        this._canvasGroupScoreDisplay.alpha = 1.0f;

        this.SetPreviewsToCharacters();
    }

    /// <summary>
    /// Previews 1 and 2 index the squad's first two characters directly, so the squad needs at
    /// least two. Preview 3 shows the cycle's character to unlock, hidden when there is no cycle,
    /// no such character or unlock mode is AllUnlocked.
    /// </summary>
    private void SetPreviewsToCharacters()
    {
        if ( BasicManager<RunManager>.IsInstanceValid && BasicManager<RunManager>.instance.currentRun )
        {
            this._preview1.SetToCharacter ( BasicManager<RunManager>.instance.currentRun.playerSquad.PlayerCharacters()[0].PlayerCharacterConfiguration, false );
            this._preview2.SetToCharacter ( BasicManager<RunManager>.instance.currentRun.playerSquad.PlayerCharacters()[1].PlayerCharacterConfiguration, false );

            GameCycleData gameCycleData = null;
            
            if ( BasicManager<ProgressionManager>.instance.CurrentCycle != null )
            {
                gameCycleData = BasicManager<ProgressionManager>.instance.CurrentCycle.CycleData;
            }
            else 
            {
                Debug.LogError("Current cycle is null. Trying to refresh cycle");
                // There is one retry through RefreshCycle. If a cycle is still missing,
                // gameCycleData stays null and preview 3 is hidden below.
                BasicManager<ProgressionManager>.instance.RefreshCycle();
                if ( BasicManager<ProgressionManager>.instance.CurrentCycle != null )
                {
                    gameCycleData = BasicManager<ProgressionManager>.instance.CurrentCycle.CycleData;
                }
                else
                {
                    Debug.LogError("Current cycle is still null. Cannot set preview 3");
                }
            }

            // The null check comes first, so characterToUnlock is read only when a cycle exists. A
            // missing ScopeManager counts as not AllUnlocked.
            if ( gameCycleData == null || ( BasicManager<ScopeManager>.IsInstanceValid && BasicManager<ScopeManager>.instance.UnlockMode == UnlockMode.AllUnlocked ) || gameCycleData.characterToUnlock == null )
            {
                this._preview3.gameObject.SetActive ( false );
            }
            else
            {
                this._preview3.gameObject.SetActive ( true );                
                this._preview3.SetToCharacter ( gameCycleData.characterToUnlock, false);
            }
        }
    }

    private void SetScoreDisplayColor ( Color color ){
        this._scoreDisplay.color = color;
    }

    private void SetScoreDisplay(int score)
    {
        this._scoreDisplay.text = score.ToString();

        // The punch makes the text wobble around its normal size for _blipDuration. Calls come in
        // quick succession and overlap, so BeginUnlock kills the tweens and resets the scale
        // afterwards.
        this._scoreDisplay.transform.DOPunchScale(this._incrementPunchScale, this._blipDuration, vibrato: 10, elasticity: 1.0f);
    }
    
    /// <summary>
    /// Runs after a won run: counts the win and play time even when unlock mode is AllUnlocked, in which
    /// case no points are applied, nothing is saved here and the screen is exitable at once.
    /// </summary>
    public IEnumerator BeginUnlock( RunScoreData scoreData )
    {
        // The load runs on the ScreenManager, so that coroutine keeps going even if this screen is
        // disabled.
        yield return BasicManager<ScreenManager>.instance.StartCoroutine(BasicManager<ScreenManager>.instance.LoadTitleLandscape());
        BasicManager<ScreenManager>.instance.SetToLayout(ScreenModeLeft.characterSelection, ScreenModeRight.unlock);

        // The full score is shown before any counting starts.
        this.SetScoreDisplay(scoreData.ScorePoints);
        BasicManager<ProgressionManager>.instance.TotalRunsWon++;
        BasicManager<ProgressionManager>.instance.TotalPlayTimeInHours += scoreData.PlayTimeInHours;

        // A missing ScopeManager also skips this block, so nothing is applied or saved and the
        // screen becomes exitable at once.
        if ( BasicManager<ScopeManager>.IsInstanceValid && BasicManager<ScopeManager>.instance.UnlockMode != UnlockMode.AllUnlocked )
        {
            this.ModuleRack.rackUI.gameObject.SetActive(true);
            // Lets rack listeners, such as the modules header, refresh now that the rack is shown.
            this.ModuleRack.moduleCompositionChanged.Invoke();

            this.CanBeExited = false;

            // The module phase runs to its end before the character phase, and both count down
            // from the same ScorePoints.
            yield return StartCoroutine(this.AdvanceModuleUnlock(scoreData));
            yield return StartCoroutine(this.AdvanceCharacterUnlock(scoreData));

            //Visually revert to normal state if interrupted
            this._scoreDisplay.transform.DOKill();
            this._scoreDisplay.transform.localScale = Vector3.one;

            BasicManager<ProgressionManager>.instance.Save ();
        }

        this.CanBeExited = true;
    }

    public IEnumerator AdvanceModuleUnlock(RunScoreData scoreData)
    {
        // The whole phase, delay included, is skipped only when both characters are fully
        // unlocked. If just one of them is, the loop still runs.
        if ( scoreData.Character1.ModuleUnlockController.IsFullyUnlocked() && scoreData.Character2.ModuleUnlockController.IsFullyUnlocked() ) yield break;

        yield return new WaitForSeconds(this._waitBeforeApplicationOfModulePoints);

        int remainingScorePoints = scoreData.ScorePoints;

        SetScoreDisplayColor( this._scoreDisplayColorModules );

        // There is one iteration per score point. For example, ScorePoints 5 shows 4, 3, 2, 1, 0,
        // plays the blip on i = 0, 2 and 4, and waits _blipDuration after each point.
        for( int i = 0; i < scoreData.ScorePoints; i ++)
        {  
            SetScoreDisplay(--remainingScorePoints);        

            if ( i % 2 == 0 )
            {   
                this.SoundConfig?.Play("scoreBlip");
            }

            // ModuleUnlocksThisRun is reread before each of the three calls. Once it reaches 3,
            // the remaining calls are skipped, even within the same point, while the countdown
            // goes on.
            if ( scoreData.ModuleUnlocksThisRun < 3 )
            {
                BasicManager<ProgressionManager>.instance.AdvanceCharacterModuleUnlockProgressionByOne(scoreData, scoreData.Character1);
            }

            if ( scoreData.ModuleUnlocksThisRun < 3 )
            {
                BasicManager<ProgressionManager>.instance.AdvanceCharacterModuleUnlockProgressionByOne(scoreData, scoreData.Character2);
            }

            if ( scoreData.ModuleUnlocksThisRun < 3 )
            {
                BasicManager<ProgressionManager>.instance.AdvanceGlobalModuleUnlockProgressionByOne(scoreData);
            }
            
            // Raised on every point so that listeners such as the modules award icon update while
            // the countdown runs.
            BasicManager<ProgressionManager>.instance.progressionChanged.Invoke();

            yield return new WaitForSeconds(this._blipDuration);            
        }
    }

    private IEnumerator AdvanceCharacterUnlock(RunScoreData scoreData)
    {
        var cycle = BasicManager<ProgressionManager>.instance.CurrentCycle;
        
        // With no cycle, or one already complete, the character phase does nothing and the score
        // display keeps its alpha.
        if ( cycle == null || cycle.IsComplete ) yield break;

        yield return new WaitForSeconds(this._waitBeforeApplicationOfCharacterPoints);

        int remainingScorePoints = scoreData.ScorePoints;
        
        SetScoreDisplayColor( this._scoreDisplayColorCharacter );
                
        for( int i = 0; i < scoreData.ScorePoints; i ++)
        {   
            SetScoreDisplay(--remainingScorePoints);
            
            // Once the cycle completes, or was already advanced this run, later iterations only
            // lower the number. They play no sound, add no score and skip the wait, so the rest of
            // the count runs within a single frame and the display ends at 0.
            if ( cycle && !cycle.IsComplete && !scoreData.HasAdvancedCycleThisRun )
            {       
                if ( i % 2 == 0 )
                {
                    this.SoundConfig?.Play("scoreBlip"); 
                }         
                
                cycle.CurrentScore++;
                
                // Completion is checked right after each increment, so it is handled on the exact
                // point that reaches it.
                if ( cycle.IsComplete )
                {
                    scoreData.HasAdvancedCycleThisRun = true;
                    // Records on scoreData the character this run unlocked; the value is null when
                    // the cycle has none.
                    scoreData.CharacterUnlockedThisRun = cycle.CycleData.characterToUnlock;

                    if (cycle.CycleData.characterToUnlock != null)
                    {
                        BasicManager<PlayerCharacterSelectionManager>.instance.SetPreviewToCharacter(cycle.CycleData.characterToUnlock, false);
                    }

                    // HasAdvancedCycleThisRun, set above, keeps further points from going to any
                    // cycle this run, whichever cycle RefreshCycle makes current.
                    BasicManager<ProgressionManager>.instance.RefreshCycle();
                    BasicManager<StatsManager>.instance.StoryProgression.Increment(1);
                    
                    this.SoundConfig.Play("unlock");

                    SetScoreDisplay(0);

                    this._canvasGroupScoreDisplay.alpha = 1.0f;
                }

                BasicManager<ProgressionManager>.instance.progressionChanged.Invoke();

                yield return new WaitForSeconds(this._blipDuration);   
            }
        }

        // Hides the score when the character phase ends, whether or not the cycle completed.
        // OnEnable restores it.
        this._canvasGroupScoreDisplay.alpha = 0.0f;
    }

    public Module SpawnUnlockedModule (ModuleUnlockRequirement moduleUnlockRequirement)
    {
        // Without module XML nothing can be spawned, so the error is logged and the caller
        // receives null.
        if ( string.IsNullOrEmpty(moduleUnlockRequirement.Module.ModuleXMLToSpawnIfUnlocked) )
        {
            Debug.LogError("ModuleXMLToSpawnIfUnlocked " + ((object)moduleUnlockRequirement.Module)?.ToString() + " is empty");
            return null;
        }

        DataObjectModule moduleDataObject = DataObject.DeserializeFromText(moduleUnlockRequirement.Module.ModuleXMLToSpawnIfUnlocked, typeof(DataObjectModule)) as DataObjectModule;
        Module module = BasicManager<ModuleFactory>.instance.InstantiateModule ( moduleDataObject, false, true );        
        // The module is marked as the player's before it goes into the rack.
        module.ModuleTrading.BelongsToPlayer = true;

        // The module goes into the first empty socket. When the rack is full, it is still created
        // and returned but left without a socket.
        if ( this.ModuleRack.EmptySockets().Count() > 0 )
        {
            module.SocketPlacement.SetToSocket(this.ModuleRack.EmptySockets().First(), true, true);
        }

        // Notifies rack listeners, such as the modules header, whose visibility depends on the
        // module count.
        this.ModuleRack.moduleCompositionChanged.Invoke();

        this.SoundConfig.Play("unlock");

        return module;
    }

    public void ExitUnlockScreen()
    {
        this.ModuleRack.rackUI.gameObject.SetActive(false);

        // The run is destroyed before selection restarts. The lightning follows 0.5 seconds later
        // through Invoke, which calls StrikeLightning by name.
        BasicManager<RunManager>.instance.DestroyCurrentRun();
        BasicManager<PlayerCharacterSelectionManager>.instance.StartSelection();

        Invoke(nameof(StrikeLightning), 0.5f);
    }

    private void StrikeLightning()
    {
        // The close coroutine runs on the ScreenManager rather than on this screen.
        BasicManager<ScreenManager>.instance.StartCoroutine(TitleLandscape.instance.StrikeClose());
    }

    protected override void OnDisable() 
    {
        base.OnDisable();

        // Every module in the rack is destroyed when the screen closes, including any added by
        // SpawnUnlockedModule.
        this.DestroyUnlockedModules();

        this.ModuleRack?.rackUI?.gameObject.SetActive(false);
    }

    private void DestroyUnlockedModules()
    {
        // The loop walks a copy, so changes to Modules while destroying do not disturb it.
        foreach (Module module in this.ModuleRack.Modules.ToList())
        {
            Destroy(module.gameObject);
        }
    }
}
