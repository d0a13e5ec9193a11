/*
 * Runs one loot selection as a sequence. It registers the selection with LootFactory, switches the
 * screen to the modular and loot layout, sets the run phase to loot selection, spawns the loot
 * modules, and then waits until the sequence reports that it is finished. After that it closes the
 * first tutorial window if one is open, clears the current selection, and restores the run phase
 * and screen layout saved at the start. Resolve destroys the sequence object once the base
 * resolution has completed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Serialization;

public class LootSelectionSequence : BasicSequence
{
    [SerializeField]
    [FormerlySerializedAs("lootSelection")]
    public LootSelection LootSelection;
    
    [SerializeField]
    protected ScreenLayout _screenLayoutToReturnTo;
    
    protected override IEnumerator Content()
    {
        BasicManager<LootFactory>.instance.currentLootSelection = LootSelection;

        // Saved before the phase is changed below, so the same phase can be restored at the end.
        RunPhase runPhaseBefore = BasicManager<RunManager>.instance.currentRun.RunPhase;
        
        if (!ModularScreen.instance.focusConfig.IsFocusingPlayerCharacter)
        {
            // Makes sure a player character is focused before the layout is switched.
            ModularScreen.instance.focusConfig.FocusNextPlayerCharacter(true);
        }
        
        _screenLayoutToReturnTo = BasicManager<ScreenManager>.instance.CurrentScreenLayout;

        BasicManager<ScreenManager>.instance.SetToLayout(ScreenModeLeft.modular, ScreenModeRight.loot);
        BasicManager<RunManager>.instance.currentRun.RunPhase = RunPhase.lootSelection;
        
        // With no module data, both the wait and the spawning are skipped.
        if (LootSelection.LootData.ModuleData.Count > 0)
        {
            //wait for the VFX of the new module to be instantiated
            yield return BasicManager<TimingManager>.instance.WaitForSeconds(LootSelection.Animations.WaitBeforeModuleInstantiation);

            yield return StartCoroutine(LootSelection.InstantiateLootModulesFromData());
        }
        
        if (BasicManager<InputManager>.IsInstanceValid && BasicManager<InputManager>.instance.IsUsingNavigation)
        {
            // The selection is forced onto the module in socket 0 only when socket 0 holds one.
            if (LootSelection.ModuleRack.Sockets[0].Module != null)
            {
                BasicManager<InputManager>.instance.GameInputController.ForceSelection(LootSelection.ModuleRack.Sockets[0].Module.RepresentationConfig.Selectable);
            }
            // Navigation state is entered even when socket 0 is empty and no selection was forced.
            BasicManager<InputManager>.instance.GameInputController.ChangeState(GameInputController.State.Navigation);
        }
        
        if (BasicManager<TutorialManager>.IsInstanceValid)
        {
            StartCoroutine(BasicManager<TutorialManager>.instance.CheckForTutorialWindowOpen());
        }

        // Checks IsFinished once per frame.
        while (!IsFinished())
        {
            yield return null;
        }

        if (BasicManager<TutorialManager>.IsInstanceValid && BasicManager<TutorialManager>.instance.IsTutorialWindowOpen())
        {
            // Only the first entry of openWindows is closed.
            BasicManager<TutorialManager>.instance.openWindows[0].Close();
        }

        BasicManager<LootFactory>.instance.currentLootSelection = null;
        BasicManager<RunManager>.instance.currentRun.RunPhase = runPhaseBefore;
        BasicManager<ScreenManager>.instance.CurrentScreenLayout = _screenLayoutToReturnTo;
    }

    public override IEnumerator Resolve()
    {
        yield return StartCoroutine(base.Resolve());
        // The game object is destroyed only after the base resolution has fully completed.
        Destroy(gameObject);
    }
}
