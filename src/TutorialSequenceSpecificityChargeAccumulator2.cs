/*
 * Holds a tutorial step in which the player wires the sensor's first output and the accumulator's
 * first input. On start it blocks battle selection and finds both modules among the squad's
 * modules. It subscribes the sequence's fulfilment refresh to each jack's wiring changes, puts a
 * module-overload status on the sensor and refreshes once. When navigation input is in use and the
 * step is not yet done, a coroutine moves selection to the sensor. It also makes the Chronocat
 * enemy targetable; closing only restores battle selection.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class TutorialSequenceSpecificityChargeAccumulator2 : TutorialSequenceSpecificity
{
    [SerializeField] private SelectableGroup    _selectableGroupBattle;
    [SerializeField] private EnemyConfiguration _enemyConfigurationChronocat;
    [SerializeField] private ModuleConfiguration    _moduleConfigurationGenerator;
    [SerializeField] private ModuleConfiguration    _moduleConfigurationBlaster;
    [SerializeField] private ModuleConfiguration    _moduleConfigurationSensor;
    [SerializeField] private ModuleConfiguration    _moduleConfigurationAccumulator;

    Module _generator;
    Module _sensor;
    Module _accumulator;
    Module _blaster;

    Jack _inputJackAccumulator;
    Jack _outputJackSensor;
    Jack _outputJackGenerator;
    Jack _inputJackBlaster;

    /// <summary>
    /// Searched anew on every read: the first enemy in the current battle's squad whose
    /// configuration is the Chronocat one, or null when there is none.
    /// </summary>
    private Enemy Chronocat
    {
        get
        {
            return BasicManager<BattleManager>.instance.CurrentBattle.EnemySquad.Enemies().FirstOrDefault(x => x.EnemyConfiguration == _enemyConfigurationChronocat);
        }
    }

    /// <summary>
    /// A module that was not found makes its half true. Example: sensor found and wired,
    /// accumulator absent gives true; both found with only the sensor wired gives false.
    /// </summary>
    public override bool IsConditionFulfilled => (!_sensor || _outputJackSensor.pluggingConfig.Wire) && (!_accumulator || _inputJackAccumulator.pluggingConfig.Wire);

    public override void OnStartTutorialSequence()
    {
        base.OnStartTutorialSequence();

        _selectableGroupBattle.IsSelectable = false;

        _sensor = BasicManager<RunManager>.instance.currentRun.playerSquad.Modules(true).FirstOrDefault(x => x.Configuration == _moduleConfigurationSensor);
        if (_sensor)
        {
            _outputJackSensor = _sensor.outputJackConfig.outputs[0];
            _outputJackSensor.pluggingConfig.WiringChanged += tutorialSequence.RefreshFulfilmentStatus;
        }

        _accumulator = BasicManager<RunManager>.instance.currentRun.playerSquad.Modules(true).FirstOrDefault(x => x.Configuration == _moduleConfigurationAccumulator);
        if (_accumulator)
        {
            _inputJackAccumulator = _accumulator.inputJackConfig.inputs[0];
            _inputJackAccumulator.pluggingConfig.WiringChanged += tutorialSequence.RefreshFulfilmentStatus;
        }

        // The overload effect is attached to the sensor after both jacks are subscribed, when the
        // sensor lookup found a module.
        if (_sensor)
        {
            StatusEffect moduleOverload = BasicManager<StatusEffectsFactory>.instance.InstantiateStatusEffect("status-moduleoverload");
            _sensor.StatusEffectBucket.AttachStatusEffect(moduleOverload, false);
        }

        // Evaluates once at start, so jacks that are already wired count without waiting for a
        // wiring change.
        tutorialSequence.RefreshFulfilmentStatus();

        if (_sensor && !IsConditionFulfilled && BasicManager<InputManager>.IsInstanceValid && BasicManager<InputManager>.instance.IsUsingNavigation)
        {
            StartCoroutine(ForceSelectionToCollectorAfterAFrame());
        }

        Enemy chronocat = Chronocat;
        if (chronocat != null)
            chronocat.InflictionConfig.CannotBeTargeted = false;
    }

    IEnumerator ForceSelectionToCollectorAfterAFrame()
    {
        // Defers the forced selection to the end of the current frame rather than doing it inside
        // the start call.
        yield return new WaitForEndOfFrame();

        BasicManager<InputManager>.instance.GameInputController.ForceSelection(_sensor.SocketPlacement.Socket.RepresentationConfig.Selectable);
        BasicManager<InputManager>.instance.GameInputController.ChangeState(GameInputController.State.Navigation);
    }
    public override void OnCloseTutorialSequence()
    {
        base.OnCloseTutorialSequence();

        _selectableGroupBattle.IsSelectable = true;
    }
}
