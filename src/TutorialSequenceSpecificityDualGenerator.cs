/*
 * Runs a tutorial step that waits for both outputs of the dual generator to carry wires and marks
 * those jacks until they do. When the generator is found among the squad's modules, start
 * subscribes each output's wiring changes to the sequence's fulfilment refresh and hooks
 * RefreshJackMarking to fulfilment changes; the refresh then runs once either way.
 */
using UnityEngine;

public class TutorialSequenceSpecificityDualGenerator : TutorialSequenceSpecificity
{
    [SerializeField] private ModuleConfiguration _moduleConfigurationDualGenerator;

    Module _dualGenerator;
    Jack _outputJack1;
    Jack _outputJack2;

    /// <summary>
    /// A missing dual generator counts as fulfilled.
    /// </summary>
    public override bool IsConditionFulfilled => !_dualGenerator || (_outputJack1.pluggingConfig.Wire && _outputJack2.pluggingConfig.Wire);

    public override void OnStartTutorialSequence()
    {
        base.OnStartTutorialSequence();

        _dualGenerator = BasicManager<RunManager>.instance.currentRun.playerSquad.Modules(true).Find(x => x.Configuration == _moduleConfigurationDualGenerator);
        if (_dualGenerator)
        {
            _outputJack1 = _dualGenerator.outputJackConfig.outputs[0];
            _outputJack2 = _dualGenerator.outputJackConfig.outputs[1];

            _outputJack1.pluggingConfig.WiringChanged += tutorialSequence.RefreshFulfilmentStatus;
            _outputJack2.pluggingConfig.WiringChanged += tutorialSequence.RefreshFulfilmentStatus;

            tutorialSequence.fulfilmentStatusChanged.AddListener(RefreshJackMarking);
        }

        tutorialSequence.RefreshFulfilmentStatus();
    }

    /// <summary>
    /// Marks both output jacks while the sequence's condition is unfulfilled and clears them once
    /// it holds; it is only hooked up when the generator exists.
    /// </summary>
    public void RefreshJackMarking()
    {
        if (tutorialSequence.IsConditionFulfilled)
        {
            _outputJack1.JackUI.Cursor.IsMarked = false;
            _outputJack2.JackUI.Cursor.IsMarked = false;
        }
        else
        {
            _outputJack1.JackUI.Cursor.IsMarked = true;
            _outputJack2.JackUI.Cursor.IsMarked = true;
        }
    }
    public override void OnCloseTutorialSequence()
    {
        base.OnCloseTutorialSequence(); 
        // Without a generator no jacks were stored, so there is nothing to unmark or unsubscribe.
        if (!_dualGenerator) return;

        _outputJack1.JackUI.Cursor.IsMarked = false;
        _outputJack2.JackUI.Cursor.IsMarked = false;

        _outputJack1.pluggingConfig.WiringChanged  -= tutorialSequence.RefreshFulfilmentStatus;
        _outputJack2.pluggingConfig.WiringChanged  -= tutorialSequence.RefreshFulfilmentStatus;
    }
}
