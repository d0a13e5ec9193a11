/*
 * Tutorial step that checks how the player has wired a sensor, generator, potion, amplifier and
 * blaster. On start it disables the battle selectables and finds each module in the squad by
 * configuration. It unlocks the potion's input and subscribes the sequence's
 * RefreshFulfilmentStatus to every relevant jack's WiringChanged, so IsConditionFulfilled is
 * checked again as wires change. When navigation input is in use and the step is not yet met,
 * selection moves to the sensor's socket.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TutorialSequenceSpecificitySensors2 : TutorialSequenceSpecificity
{
    [SerializeField] SelectableGroup _selectableGroupBattle;
    [SerializeField] ModuleConfiguration _moduleConfigurationGenerator;
    [SerializeField] ModuleConfiguration _moduleConfigurationSensor;
    [SerializeField] ModuleConfiguration _moduleConfigurationPotion;
    [SerializeField] ModuleConfiguration _moduleConfigurationAmplifier;
    [SerializeField] ModuleConfiguration _moduleConfigurationBlaster;


    /// <summary>
    /// Each present module's jack must be wired, and a missing generator, sensor or potion makes
    /// its term true. The last term requires the blaster's input and the amplifier's output to hold
    /// the same wire. With both on wire W the term is true; with the blaster on W and the amplifier
    /// on another wire it is false.
    /// </summary>
    public override bool IsConditionFulfilled { get
        {
            // sensor -> ( gen -> pot + ( amp -> bla ) )
            return (!_sensor || _outputJackSensor.pluggingConfig.Wire) && (!_generator || _outputJackGenerator.pluggingConfig.Wire)

                && (!_potion || _inputJackPotion.pluggingConfig.Wire) && (!_amplifier || _inputJackAmplifier.pluggingConfig.Wire) && (!_inputJackBlaster || _inputJackBlaster.pluggingConfig.Wire)

                && _inputJackBlaster.pluggingConfig.Wire == _outputJackAmplifier.pluggingConfig.Wire;
        } }

    Module _generator;
    Module _sensor;
    Module _potion;
    Module _amplifier;
    Module _blaster;

    Jack _inputJackPotion;
    Jack _inputJackAmplifier;
    Jack _outputJackAmplifier;
    Jack _outputJackGenerator;
    Jack _outputJackSensor;
    Jack _inputJackBlaster;

    public override void OnStartTutorialSequence()
    {
        base.OnStartTutorialSequence();

        // Battle controls stay unselectable until OnCloseTutorialSequence re-enables them.
        _selectableGroupBattle.IsSelectable = false;

        // Modules(true) is searched by configuration; a module absent from the squad leaves Find
        // returning null, and its jacks are then skipped (the amplifier and blaster are required).
        _generator = BasicManager<RunManager>.instance.currentRun.playerSquad.Modules(true).Find(x => x.Configuration == _moduleConfigurationGenerator);
        if (_generator) _outputJackGenerator = _generator.outputJackConfig.outputs[0];
        _sensor = BasicManager<RunManager>.instance.currentRun.playerSquad.Modules(true).Find(x => x.Configuration == _moduleConfigurationSensor);
        if (_sensor) _outputJackSensor = _sensor.outputJackConfig.outputs[0];
        _potion = BasicManager<RunManager>.instance.currentRun.playerSquad.Modules(true).Find(x => x.Configuration == _moduleConfigurationPotion);
        if (_potion) _inputJackPotion = _potion.inputJackConfig.inputs[0];

        // Clears the hard lock on the potion's input so it can be wired during this step.
        if (_potion) _inputJackPotion.lockConfig.IsHardLocked = false;


        _amplifier = BasicManager<RunManager>.instance.currentRun.playerSquad.Modules(true).Find(x => x.Configuration == _moduleConfigurationAmplifier);
        _inputJackAmplifier = _amplifier.inputJackConfig.inputs[0];
        _outputJackAmplifier = _amplifier.outputJackConfig.outputs[0];
        _blaster = BasicManager<RunManager>.instance.currentRun.playerSquad.Modules(true).Find(x => x.Configuration == _moduleConfigurationBlaster);
        _inputJackBlaster = _blaster.inputJackConfig.inputs[0];

        if (_generator) _outputJackGenerator.pluggingConfig.WiringChanged += tutorialSequence.RefreshFulfilmentStatus;
        if (_sensor) _outputJackSensor.pluggingConfig.WiringChanged += tutorialSequence.RefreshFulfilmentStatus;
        if (_potion) _inputJackPotion.pluggingConfig.WiringChanged += tutorialSequence.RefreshFulfilmentStatus;
        _inputJackAmplifier.pluggingConfig.WiringChanged += tutorialSequence.RefreshFulfilmentStatus;
        _outputJackAmplifier.pluggingConfig.WiringChanged += tutorialSequence.RefreshFulfilmentStatus;
        _inputJackBlaster.pluggingConfig.WiringChanged += tutorialSequence.RefreshFulfilmentStatus;

        // Evaluates once right away, since the wiring may already satisfy the step before any
        // WiringChanged fires.
        tutorialSequence.RefreshFulfilmentStatus();

        // focus on sensor if needed
        if (_sensor && !IsConditionFulfilled && BasicManager<InputManager>.IsInstanceValid && BasicManager<InputManager>.instance.IsUsingNavigation)
        {
            StartCoroutine(ForceSelectionToCollectorAfterAFrame());
        }
    }

    IEnumerator ForceSelectionToCollectorAfterAFrame()
    {
        // Waits until the end of the current frame so the forced selection lands after the rest of
        // this frame's updates.
        yield return new WaitForEndOfFrame();

        // Selects the sensor's socket through its representation config and switches the input
        // controller into the navigation state.
        BasicManager<InputManager>.instance.GameInputController.ForceSelection(_sensor.SocketPlacement.Socket.RepresentationConfig.Selectable);
        BasicManager<InputManager>.instance.GameInputController.ChangeState(GameInputController.State.Navigation);
    }

    public override void OnCloseTutorialSequence()
    {
        base.OnCloseTutorialSequence();

        _selectableGroupBattle.IsSelectable = true;
    }
}
