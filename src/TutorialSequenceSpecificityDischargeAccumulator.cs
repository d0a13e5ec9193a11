/*
 * Runs a tutorial step checking that the accumulator's first output feeds the blaster's first
 * input. Start blocks battle selection, then finds generator, vault, accumulator and blaster among
 * the squad's modules; generator and vault are optional, accumulator and blaster are used
 * directly. Each found jack's wiring changes trigger the sequence's fulfilment refresh, which also
 * runs once at start. With navigation input and the step unfulfilled, a coroutine moves selection
 * to the vault socket after the frame ends.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class TutorialSequenceSpecificityDischargeAccumulator : TutorialSequenceSpecificity
{
    [SerializeField] private SelectableGroup    _selectableGroupBattle;
    [SerializeField] private ModuleConfiguration    _moduleConfigurationGenerator;
    [SerializeField] private ModuleConfiguration    _moduleConfigurationBlaster;
    [SerializeField] ModuleConfiguration _moduleConfigurationVault;
    [SerializeField] private ModuleConfiguration    _moduleConfigurationAccumulator;

    Module _generator;
    Module _vault;
    Module _accumulator;
    Module _blaster;

    Jack _outputJackAccumulator;
    Jack _inputJackVault;
    Jack _outputJackGenerator;
    Jack _inputJackBlaster;

    /// <summary>
    /// Missing generator, vault or accumulator make their clauses true; the blaster input must be
    /// wired, and with the same wire as the accumulator output. Example: generator wired straight
    /// to the blaster leaves the blaster's wire different from the accumulator's, giving false.
    /// </summary>
    public override bool IsConditionFulfilled => (!_vault || _inputJackVault.pluggingConfig.Wire) && (!_generator || _outputJackGenerator.pluggingConfig.Wire) && (!_accumulator || _outputJackAccumulator.pluggingConfig.Wire) && (!_inputJackBlaster || _inputJackBlaster.pluggingConfig.Wire) && (_inputJackBlaster.pluggingConfig.Wire == _outputJackAccumulator.pluggingConfig.Wire);

    public override void OnStartTutorialSequence()
    {
        base.OnStartTutorialSequence();

        _selectableGroupBattle.IsSelectable = false;

        _generator = BasicManager<RunManager>.instance.currentRun.playerSquad.Modules(true).FirstOrDefault(x => x.Configuration == _moduleConfigurationGenerator);
        if (_generator)
        {
            _outputJackGenerator = _generator.outputJackConfig.outputs[0];
            _outputJackGenerator.pluggingConfig.WiringChanged += tutorialSequence.RefreshFulfilmentStatus;
        }

        _vault = BasicManager<RunManager>.instance.currentRun.playerSquad.Modules(true).FirstOrDefault(x => x.Configuration == _moduleConfigurationVault);
        if (_vault)
        {
            _inputJackVault = _vault.inputJackConfig.inputs[0];
            _inputJackVault.pluggingConfig.WiringChanged += tutorialSequence.RefreshFulfilmentStatus;
        }

        _accumulator = BasicManager<RunManager>.instance.currentRun.playerSquad.Modules(true).FirstOrDefault(x => x.Configuration == _moduleConfigurationAccumulator);
        _outputJackAccumulator = _accumulator.outputJackConfig.outputs[0];
        _outputJackAccumulator.pluggingConfig.WiringChanged += tutorialSequence.RefreshFulfilmentStatus;

        _blaster = BasicManager<RunManager>.instance.currentRun.playerSquad.Modules(true).FirstOrDefault(x => x.Configuration == _moduleConfigurationBlaster);
        _inputJackBlaster = _blaster.inputJackConfig.inputs[0];
        _inputJackBlaster.pluggingConfig.WiringChanged += tutorialSequence.RefreshFulfilmentStatus;

        // Initial check, so wiring present at start counts at once.
        tutorialSequence.RefreshFulfilmentStatus();

        if (_vault && !IsConditionFulfilled && BasicManager<InputManager>.IsInstanceValid && BasicManager<InputManager>.instance.IsUsingNavigation)
        {
            StartCoroutine(ForceSelectionToCollectorAfterAFrame());
        }
    }

    IEnumerator ForceSelectionToCollectorAfterAFrame()
    {
        // Selection waits for the end of the current frame.
        yield return new WaitForEndOfFrame();

        BasicManager<InputManager>.instance.GameInputController.ForceSelection(_vault.SocketPlacement.Socket.RepresentationConfig.Selectable);
        BasicManager<InputManager>.instance.GameInputController.ChangeState(GameInputController.State.Navigation);
    }

    public override void OnCloseTutorialSequence()
    {
        base.OnCloseTutorialSequence();

        _selectableGroupBattle.IsSelectable = true;
    }
}
