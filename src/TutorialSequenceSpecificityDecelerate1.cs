/*
 * Runs a tutorial step that is met once four jacks carry wires: both outputs of the dual
 * generator, the decelerator's first input and the blaster's first input. Start blocks battle
 * selection, finds the dual generator and decelerator among the squad's modules and the blaster in
 * Jackson's module rack. It then subscribes every one of those jacks' wiring changes to the
 * sequence's fulfilment refresh. Closing restores battle selection and opens the second decelerate
 * tutorial window.
 */
using System.Linq;
using UnityEngine;

public class TutorialSequenceSpecificityDecelerate1 : TutorialSequenceSpecificity
{
    [SerializeField] private SelectableGroup    _selectableGroupBattle;
    [SerializeField] private ModuleConfiguration    _moduleConfigurationDualGenerator;
    [SerializeField] private ModuleConfiguration    _moduleConfigurationDecelerator;
    [SerializeField] private ModuleConfiguration    _moduleConfigurationBlaster;

    Module _dualGenerator;
    Jack _outputJackDualGenerator1;
    Jack _outputJackDualGenerator2;

    Module _decelerator;
    Jack _inputJackDecelerator;

    Module _blaster;
    Jack _inputJackBlaster;

    /// <summary>
    /// Only checks that each jack has some wire, not which jacks the wires join.
    /// </summary>
    public override bool IsConditionFulfilled => _outputJackDualGenerator1.pluggingConfig.Wire && _outputJackDualGenerator2.pluggingConfig.Wire && _inputJackDecelerator.pluggingConfig.Wire && _inputJackBlaster.pluggingConfig.Wire;

    public override void OnStartTutorialSequence()
    {
        base.OnStartTutorialSequence();

        _selectableGroupBattle.IsSelectable = false;

        _dualGenerator = BasicManager<RunManager>.instance.currentRun.playerSquad.Modules(true).Find(x => x.Configuration == _moduleConfigurationDualGenerator);
        _outputJackDualGenerator1 = _dualGenerator.outputJackConfig.outputs[0];
        _outputJackDualGenerator2 = _dualGenerator.outputJackConfig.outputs[1];

        _outputJackDualGenerator1.pluggingConfig.WiringChanged += tutorialSequence.RefreshFulfilmentStatus;
        _outputJackDualGenerator2.pluggingConfig.WiringChanged += tutorialSequence.RefreshFulfilmentStatus;

        _decelerator = BasicManager<RunManager>.instance.currentRun.playerSquad.Modules(true).Find(x => x.Configuration == _moduleConfigurationDecelerator);
        _inputJackDecelerator = _decelerator.inputJackConfig.inputs[0];
        _inputJackDecelerator.pluggingConfig.WiringChanged += tutorialSequence.RefreshFulfilmentStatus;

        // The blaster comes from Jackson's module rack rather than the squad's module list used
        // above; FirstOrDefault returns null when no module matches.
        _blaster = BasicManager<TutorialManager>.instance.PlayerCharacterJackson.ModuleRack.Modules.FirstOrDefault(x => x.Configuration == _moduleConfigurationBlaster);
        _inputJackBlaster = _blaster.inputJackConfig.inputs[0];
        _inputJackBlaster.pluggingConfig.WiringChanged += tutorialSequence.RefreshFulfilmentStatus;
    }
    public override void OnCloseTutorialSequence()
    {
        base.OnCloseTutorialSequence();

        _selectableGroupBattle.IsSelectable = true;

        BasicManager<TutorialManager>.instance.InstantiateTutorialWindow(BasicManager<TutorialManager>.instance.tutorialWindowDecelerate2);
    }
}
