/*
 * Runs the tutorial step for the plasma converter: the generator's first output must feed the
 * blaster's first input directly, and the sensor's first output must be wired. The converter's
 * first input must be wired too when the converter exists. Start blocks battle selection, finds
 * blaster, sensor, converter and generator among the squad's modules, subscribes each found jack's
 * wiring changes to the sequence's fulfilment refresh and refreshes once. With navigation input
 * and the step unfulfilled, a coroutine moves selection to the converter socket after the frame
 * ends.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class TutorialSequenceSpecificityPlasma : TutorialSequenceSpecificity
{
    [SerializeField] private SelectableGroup    _selectableGroupBattle;
    [SerializeField] private ModuleConfiguration    _moduleConfigurationGenerator;
    [SerializeField] private ModuleConfiguration    _moduleConfigurationSensor;
    [SerializeField] private ModuleConfiguration    _moduleConfigurationPlasmaConverter;
    [SerializeField] private ModuleConfiguration    _moduleConfigurationBlaster;

    Module _plasmaConverter;
    Module _sensor;
    Module _generator;
    Module _blaster;

    Jack _inputJackPlasmaConverter;
    Jack _outputJackSensor;
    Jack _inputJackBlaster;
    Jack _outputJackGenerator;

    /// <summary>
    /// Example: generator wired to blaster and sensor wired, converter absent, gives true; the same
    /// with the generator wired elsewhere gives false, because the generator's wire then differs
    /// from the blaster's.
    /// </summary>
    public override bool IsConditionFulfilled => (!_plasmaConverter || (_inputJackPlasmaConverter.pluggingConfig.Wire)) && ( _outputJackSensor.pluggingConfig.Wire && _outputJackGenerator.pluggingConfig.Wire && _inputJackBlaster.pluggingConfig.Wire) && (_outputJackGenerator.pluggingConfig.Wire == _inputJackBlaster.pluggingConfig.Wire);

    public override void OnStartTutorialSequence()
    {
        base.OnStartTutorialSequence();

        _selectableGroupBattle.IsSelectable = false;

        _blaster = BasicManager<RunManager>.instance.currentRun.playerSquad.Modules(true).FirstOrDefault(x => x.Configuration == _moduleConfigurationBlaster);
        _inputJackBlaster = _blaster.inputJackConfig.inputs[0];
        _inputJackBlaster.pluggingConfig.WiringChanged += tutorialSequence.RefreshFulfilmentStatus;

        _sensor = BasicManager<RunManager>.instance.currentRun.playerSquad.Modules(true).FirstOrDefault(x => x.Configuration == _moduleConfigurationSensor);
        _outputJackSensor = _sensor.outputJackConfig.outputs[0];
        _outputJackSensor.pluggingConfig.WiringChanged += tutorialSequence.RefreshFulfilmentStatus;

        _plasmaConverter = BasicManager<RunManager>.instance.currentRun.playerSquad.Modules(true).FirstOrDefault(x => x.Configuration == _moduleConfigurationPlasmaConverter);
        if (_plasmaConverter)
        {
            _inputJackPlasmaConverter = _plasmaConverter.inputJackConfig.inputs[0];
            // Clears the hard lock, the same flag TutorialSequenceSpecificityLootPlasmaConverter
            // sets to true on a looted module's first input jack.
            _inputJackPlasmaConverter.lockConfig.IsHardLocked = false;
            _inputJackPlasmaConverter.pluggingConfig.WiringChanged += tutorialSequence.RefreshFulfilmentStatus;
        }

        _generator = BasicManager<RunManager>.instance.currentRun.playerSquad.Modules(true).FirstOrDefault(x => x.Configuration == _moduleConfigurationGenerator);
        _outputJackGenerator = _generator.outputJackConfig.outputs[0];
        _outputJackGenerator.pluggingConfig.WiringChanged += tutorialSequence.RefreshFulfilmentStatus;

        // Initial check, so wiring already present at start counts without a wiring change.
        tutorialSequence.RefreshFulfilmentStatus();

        if (_plasmaConverter && !IsConditionFulfilled && BasicManager<InputManager>.IsInstanceValid && BasicManager<InputManager>.instance.IsUsingNavigation)
        {
            StartCoroutine(ForceSelectionToPlasmaConverterAfterAFrame());
        }
    }

    IEnumerator ForceSelectionToPlasmaConverterAfterAFrame()
    {
        yield return new WaitForEndOfFrame();

        // Runs after the end of the frame; moves selection to the converter's socket and switches
        // input to the navigation state.
        BasicManager<InputManager>.instance.GameInputController.ForceSelection(_plasmaConverter.SocketPlacement.Socket.RepresentationConfig.Selectable);
        BasicManager<InputManager>.instance.GameInputController.ChangeState(GameInputController.State.Navigation);
    }
    public override void OnCloseTutorialSequence()
    {
        base.OnCloseTutorialSequence();

        _selectableGroupBattle.IsSelectable = true;
    }
}
