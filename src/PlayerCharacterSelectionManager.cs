/*
 * Runs the character selection screen with two preview slots, each holding one chosen character.
 * Choices are saved to PlayerPrefs so the next visit restores them, and any stored salvaged module
 * is shown in a module rack. StartSelection sets the game phase and layout and fills both
 * previews; SetPreviewToCharacter updates a slot, raises SelectionChanged and records the last
 * slot set; continuing needs both characters present and unlocked. A coroutine also counts a run's
 * score into progression one point at a time.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class PlayerCharacterSelectionManager : BasicManager<PlayerCharacterSelectionManager>, IHasModuleRack, IHasFMODSound
{
    public const string PreviewCharacter1PlayerPrefsKey = "PreviewCharacter1";
    public const string PreviewCharacter2PlayerPrefsKey = "PreviewCharacter2";
    [SerializeField] private List<SelectionScreenSelector> _characterSelectors = new List<SelectionScreenSelector>();
    [SerializeField]
    private FMODSoundConfig _soundConfig;
    public FMODSoundConfig SoundConfig => _soundConfig;
    public event System.Action SelectionChanged;
    [Header("Events")]
    public UnityEvent HighlightChanged = new UnityEvent();

    [SerializeField]
    private SelectionScreenCharacterPreview _preview1, _preview2;
    public PlayerCharacterConfiguration SelectedCharacter1 => _preview1.Character;
    public PlayerCharacterConfiguration SelectedCharacter2 => _preview2.Character;

    /// <summary>
    /// The single-argument SetPreviewToCharacter fills the slot other than this one, so successive
    /// picks alternate between the two previews.
    /// </summary>
    public SelectionScreenCharacterPreview LastSetPreview;
    /// <summary>
    /// Builds a new list from the selectors on every access, in selector order.
    /// </summary>
    public List<PlayerCharacterConfiguration> PlayerCharacters => _characterSelectors.Select(x => x.RepresentedCharacter).ToList();

    [SerializeField]
    private ModuleRack _moduleRack;
    public ModuleRack ModuleRack => _moduleRack;
    [SerializeField]
    private Module _salvagedModule;

    public PlayerCharacterConfiguration GetPlayerCharacter(string characterCode)
    {
        // Matches on the asset name; returns null when no character has that name.
        return PlayerCharacters.Find((PlayerCharacterConfiguration x) => x.name == characterCode);
    }

    public SelectionScreenCharacterPreview GetOtherPreview(SelectionScreenCharacterPreview preview)
    {
        // Anything that is not _preview1, including null, maps to _preview1, so a first pick with
        // no LastSetPreview fills slot 1.
        return preview == _preview1 ? _preview2 : _preview1;
    }
    
    public bool CanContinueToDifficultyScreen => SelectedCharacter1 && !SelectedCharacter1.IsLocked() && SelectedCharacter2 && !SelectedCharacter2.IsLocked();

    public override void Start()
    {
        base.Start();
        // The rack stays hidden until StartSelection finds a salvaged module.
        ModuleRack.rackUI.gameObject.SetActive(false);
    }

    public void StartSelection()
    {
        BasicManager<Game>.instance.GamePhase = GamePhase.characterSelection;
        BasicManager<ScreenManager>.instance.SetToLayout(ScreenModeLeft.characterSelection, ScreenModeRight.characterSelection);
        // Filling slot 1 then slot 2 leaves LastSetPreview as _preview2, so the next
        // single-argument pick goes to _preview1.
        SetPreviewToCharacter(GetPlayerCharacterConfiguration1(), _preview1, true);
        SetPreviewToCharacter(GetPlayerCharacterConfiguration2(), _preview2, true);
        if(ModuleSalvageManager.HasSalvagedModule)
        {
            ModuleRack.rackUI.gameObject.SetActive(true);
            InstantiateSalvagedModule();
        }
        else
        {
            ModuleRack.rackUI.gameObject.SetActive(false);
        }
    }

    private PlayerCharacterConfiguration GetPlayerCharacterConfiguration1()
    {
        //load preferences or return the first
        string characterString1 = PlayerPrefs.GetString(PreviewCharacter1PlayerPrefsKey, _characterSelectors[0].RepresentedCharacter.name);
        var maybeCharacter = PlayerCharacters.Find(x => x.name == characterString1);
        if(maybeCharacter != null)
        {
            return maybeCharacter;
        }
        return _characterSelectors[0].RepresentedCharacter;
    }
    private PlayerCharacterConfiguration GetPlayerCharacterConfiguration2()
    {
        //load preferences or return the second
        string characterString2 = PlayerPrefs.GetString(PreviewCharacter2PlayerPrefsKey, _characterSelectors[1].RepresentedCharacter.name);
        var maybeCharacter = PlayerCharacters.Find(x => x.name == characterString2);
        if (maybeCharacter != null)
        {
            return maybeCharacter;
        }
        return _characterSelectors[1].RepresentedCharacter;
    }

    public void SetPreviewToCharacter(PlayerCharacterConfiguration character, bool playAnimations = false)
    {
        SetPreviewToCharacter(character, GetOtherPreview(LastSetPreview), playAnimations);
    }

    public void SetPreviewToCharacter(PlayerCharacterConfiguration character, SelectionScreenCharacterPreview preview, bool playAnimations = false)
    {
        // A null character is ignored: no event, no save, and LastSetPreview stays as it was.
        if(!character) { return; }
        preview.SetToCharacter(character, playAnimations);
        SelectionChanged?.Invoke();
        LastSetPreview = preview;

        // Any preview other than _preview1 saves under the slot 2 key.
        if (preview == _preview1)
        {
            PlayerPrefs.SetString(PreviewCharacter1PlayerPrefsKey, character.name);
        }
        else
        {
            PlayerPrefs.SetString(PreviewCharacter2PlayerPrefsKey, character.name);
        }
    }

    protected void InstantiateSalvagedModule()
    {
        // Produces a module only once; while one exists, later calls keep it.
        if (!_salvagedModule)
        {
            _salvagedModule = BasicManager<ModuleSalvageManager>.instance.ProduceSalvagedModule();
            if(_salvagedModule != null)
            {
                // Places the produced module at the center of this manager's rack.
                _salvagedModule.SocketPlacement.SetToRack(ModuleRack, ModuleSocketPlacement.PreferedPositionZaltavelal.center, false, true);
            }
        }
    }

    public void DestroyInstanceOfSalvagedModule()
    {
        if (_salvagedModule)
        {
            Destroy(_salvagedModule.gameObject);
            _salvagedModule = null;
        }

        // The rack is hidden even when no module was instantiated.
        ModuleRack.rackUI.gameObject.SetActive(false);
    }

    public bool TryContinueToDifficultyScreen()
    {
        if(!CanContinueToDifficultyScreen)
        {
            this.SoundConfig?.Play("error");
            // Each locked preview rattles on its own, so both can shake together.
            if(SelectedCharacter1.IsLocked())
            {
                _preview1.Rattle();
            }
            if (SelectedCharacter2.IsLocked())
            {
                _preview2.Rattle();
            }
            return false;

        }
        Continue();
        return true;
    }


    public IEnumerator TestProgression(RunScoreData scoreData)
    {
        // Raw points times the difficulty modifier, rounded: 7 points at 1.5 give 10.5, which
        // RoundToInt rounds to the even 10.
        scoreData.ScorePointsFromLevels = Mathf.RoundToInt(scoreData.ScorePoints * scoreData.DifficultyConfiguration.scoreModifier);
        // Runs once per raw point, not per modified point; with the 0.025 s wait below, 40 points
        // take about one second.
        for (int i = 0; i < scoreData.ScorePoints; i++)
        {
            // The blip sounds on even steps, so on every other point.
            if(i % 2 == 0) {SoundConfig?.Play("scoreBlip");}
            var cycle = BasicManager<ProgressionManager>.instance.CurrentCycle;
            // At most one cycle completes per run: once HasAdvancedCycleThisRun is set, later
            // points skip the cycle even after RefreshCycle loads the next.
            if (cycle && !cycle.IsComplete && !scoreData.HasAdvancedCycleThisRun)
            {
                cycle.CurrentScore += 1;
                if(cycle.IsComplete)
                {
                    scoreData.HasAdvancedCycleThisRun = true;
                    scoreData.CharacterUnlockedThisRun = cycle.CycleData.characterToUnlock;
                    BasicManager<ProgressionManager>.instance.RefreshCycle();
                }
            }
            // The limit of 3 is rechecked before each of the three advances, so if one call raises
            // ModuleUnlocksThisRun to 3 the later ones in the same step are skipped.
            if (scoreData.ModuleUnlocksThisRun < 3)
            { BasicManager<ProgressionManager>.instance.AdvanceCharacterModuleUnlockProgressionByOne(scoreData, scoreData.Character1); }
            if (scoreData.ModuleUnlocksThisRun < 3)
            { BasicManager<ProgressionManager>.instance.AdvanceCharacterModuleUnlockProgressionByOne(scoreData, scoreData.Character2); }
            if (scoreData.ModuleUnlocksThisRun < 3)
            { BasicManager<ProgressionManager>.instance.AdvanceGlobalModuleUnlockProgressionByOne(scoreData); }
            BasicManager<ProgressionManager>.instance.progressionChanged.Invoke();
            yield return new WaitForSeconds(0.025f);
        }
        // Progress is saved once, after all points are counted.
        BasicManager<ProgressionManager>.instance.Save();
    }

    public void BackToMenu()
    {
        // Destroys only the module instance; the stored salvage entry in PlayerPrefs is kept.
        DestroyInstanceOfSalvagedModule();
        BasicManager<Game>.instance.GamePhase = GamePhase.title;
        BasicManager<ScreenManager>.instance.SetToLayout(ScreenModeLeft.title, ScreenModeRight.title);
    }

    public void Continue()
    {
        this.SoundConfig?.Play("continue");
        DestroyInstanceOfSalvagedModule();
        // The left half keeps character selection while the right half switches to difficulty
        // selection; the game phase is not changed here.
        BasicManager<ScreenManager>.instance.SetToLayout(ScreenModeLeft.characterSelection, ScreenModeRight.difficultySelection);
    }
}
