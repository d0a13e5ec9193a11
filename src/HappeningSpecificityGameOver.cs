/*
 * Runs the game-over event, whose rack lets the player leave one module to be salvaged. OnEnable
 * forwards changes in the rack's contents to the event's statusChanged and to the animator's
 * modulePlaced flag, and OnDisable removes those listeners. Enter picks the buttons to show by
 * content scope, ends the run as a game over, blocks saving, makes sure a player character is in
 * focus and strips temporary status effects from the squad's modules. Exit lifts the save block
 * and salvages the module in socket 0, or clears any salvage when the socket is empty. Demo scope
 * then returns to the title and character selection; any other scope opens the unlock screen.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

public class HappeningSpecificityGameOver : HappeningSpecificity, IHasModuleRack
{
    /// <summary>
    /// Keeps rack references that were serialized under the field's former name moduleRack.
    /// </summary>
    [FormerlySerializedAs("moduleRack")]
    [SerializeField] protected ModuleRack _moduleRack;
    [SerializeField] private GameObject _buttonContinueToUnlocks;
    [SerializeField] private GameObject _buttonBackToCharacterSelection;

    public ModuleRack ModuleRack => this._moduleRack;
    /// <summary>
    /// The rack counts as filled only when it holds exactly one module.
    /// </summary>
    private bool IsModulePlaced => this.ModuleRack.Modules.Count == 1;

    public override bool CanBeExited() => true;

    protected void OnEnable()
    {
        // Each change to the rack's contents both refreshes the event's status and updates the
        // animator.
        this.ModuleRack.moduleCompositionChanged.AddListener(this.happening.statusChanged.Invoke);
        this.ModuleRack.moduleCompositionChanged.AddListener(ExchangeValuesWithAnimator);
        BasicManager<ProgressionManager>.instance.progressionChanged.AddListener(this.happening.statusChanged.Invoke);
    }
    
    protected void SalvageModule()
    {
        // Unity's object test treats an empty or destroyed socket module as absent, which leads to
        // the branch that clears any stored salvage.
        if (this.ModuleRack.Sockets[0].Module)
        {
            BasicManager<ModuleSalvageManager>.instance.SalvageModule(this.ModuleRack.Sockets[0].Module, true);
        }
        else
        {
            BasicManager<ModuleSalvageManager>.instance.RemoveSalvagedModule();
        }
    }

    public override void Enter()
    {
        base.Enter();

        // Demo scope shows the back-to-selection button in place of the unlocks button, matching
        // the two branches in Exit.
        if (BasicManager<ScopeManager>.instance.ContentScope == ContentScope.Demo)
        {
            _buttonContinueToUnlocks.SetActive(false);
            _buttonBackToCharacterSelection.SetActive(true);
        }
        else
        {
            _buttonContinueToUnlocks.SetActive(true);
            _buttonBackToCharacterSelection.SetActive(false);
        }
        
        BasicManager<RunManager>.instance.EndRunInGameOver();
        BasicManager<ScreenManager>.instance.SetToLayout(ScreenModeLeft.modular, ScreenModeRight.events);
        BasicManager<SavegameManager>.instance.IsSavingTemporarilyIllegal = true;

        // Focuses a player character only when none is focused already, so an existing focus is
        // left as it is.
        if (!ModularScreen.instance.focusConfig.IsFocusingPlayerCharacter)
        {
            ModularScreen.instance.focusConfig.FocusNextPlayerCharacter();
        }

        foreach (var module in BasicManager<RunManager>.instance.currentRun.playerSquad.Modules())
        {
            module.StatusEffectBucket.RemoveTemporaryStatusEffects();
        }
    }

    protected void ExchangeValuesWithAnimator()
    {
        if(this.happening.RepresentationConfig.PhysicalRepresentation() is IHasAnimator physicalRepresentation)
        {
            // Sets the flag only when the animator declares a modulePlaced parameter, so
            // representations without one are skipped.
            if (physicalRepresentation.Animator.parameters.Any(x => x.name == "modulePlaced"))
            {
                physicalRepresentation.Animator.SetBool("modulePlaced", IsModulePlaced);
            }
        }
    }

    public override void Exit()
    {
        base.Exit();
        // Lifts the save block that Enter set.
        BasicManager<SavegameManager>.instance.IsSavingTemporarilyIllegal = false;
        // Salvage runs before the demo branch destroys the current run.
        this.SalvageModule();
        
        if (BasicManager<ScopeManager>.instance.ContentScope == ContentScope.Demo)
        {
            BasicManager<ScreenManager>.instance.StartCoroutine(BasicManager<ScreenManager>.instance.LoadTitleLandscape());
            BasicManager<RunManager>.instance.DestroyCurrentRun();
            BasicManager<PlayerCharacterSelectionManager>.instance.StartSelection();
            // The lightning strike is delayed 0.5 s after the title landscape coroutine is
            // started.
            Invoke(nameof(StrikeLightning), 0.5f);
        }
        else
        {
            BasicManager<ScreenManager>.instance.StartCoroutine(BasicManager<ScreenManager>.instance.unlockScreen.BeginUnlock(BasicManager<RunManager>.instance.currentRun.ScoreData));
        }
    }

    private void StrikeLightning()
    {
        BasicManager<ScreenManager>.instance.StartCoroutine(TitleLandscape.instance.StrikeClose());
    }

    protected void OnDisable()
    {
        // OnDisable can run during teardown, so the rack and the manager are checked before their
        // listeners are removed.
        if (this.ModuleRack)
        {
            this.ModuleRack.moduleCompositionChanged.RemoveListener(this.happening.statusChanged.Invoke);
            this.ModuleRack.moduleCompositionChanged.RemoveListener(ExchangeValuesWithAnimator);
        }

        if (BasicManager<ProgressionManager>.IsInstanceValid)
        {
            BasicManager<ProgressionManager>.instance.progressionChanged.RemoveListener(this.happening.statusChanged.Invoke);
        }
    }
}
