/*
 * Tutorial step that is met once two jacks on the first character's module rack both hold a wire:
 * the blaster's first input jack and the generator's first output jack. While the step is unmet,
 * both jack cursors are marked. Wiring changes re-run the sequence's fulfilment check, and closing
 * clears the marks and the wiring subscriptions.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class TutorialSequenceSpecificityWiring : TutorialSequenceSpecificity
{
    public ModuleRack CharacterRack => (BasicManager<RunManager>.instance.currentRun.playerSquad.Characters()[0] as PlayerCharacter).ModuleRack;

    [SerializeField] SelectableGroup _selectableGroupBattle;
    [SerializeField] ModuleConfiguration _moduleConfigurationGenerator;
    [SerializeField] ModuleConfiguration _moduleConfigurationBlaster;

    Module _generator;
    Module _blaster;

    Jack _inputJack;
    Jack _outputJack;

    /// <summary>
    /// Each jack only needs some wire, not necessarily the same one, so wiring both to other
    /// modules also satisfies the step.
    /// </summary>
    public override bool IsConditionFulfilled => _inputJack.pluggingConfig.Wire && _outputJack.pluggingConfig.Wire;

    public override void OnStartTutorialSequence()
    {
        base.OnStartTutorialSequence();

        _selectableGroupBattle.IsSelectable = false;

        _generator = CharacterRack.Modules.Find(x => x.Configuration == _moduleConfigurationGenerator);
        _blaster = CharacterRack.Modules.Find(x => x.Configuration == _moduleConfigurationBlaster);

        // ToList()[0] takes the first jack, and a module with no jacks throws
        // ArgumentOutOfRangeException here.
        _inputJack = _blaster.inputJackConfig.Jacks.ToList()[0];
        _outputJack = _generator.outputJackConfig.Jacks.ToList()[0];

        _inputJack.pluggingConfig.WiringChanged += tutorialSequence.RefreshFulfilmentStatus;
        _outputJack.pluggingConfig.WiringChanged += tutorialSequence.RefreshFulfilmentStatus;

        // Added before the first refresh so that the status computed there reaches
        // RefreshJackMarking if that refresh raises fulfilmentStatusChanged.
        tutorialSequence.fulfilmentStatusChanged.AddListener(RefreshJackMarking);

        tutorialSequence.RefreshFulfilmentStatus();
    }

    public void RefreshJackMarking()
    {
        if (tutorialSequence.IsConditionFulfilled)
        {
            _inputJack.JackUI.Cursor.IsMarked = false;
            _outputJack.JackUI.Cursor.IsMarked = false;
        }
        else
        {
            _inputJack.JackUI.Cursor.IsMarked = true;
            _outputJack.JackUI.Cursor.IsMarked = true;
        }
    }

    public override void OnCloseTutorialSequence()
    {
        base.OnCloseTutorialSequence();

        _selectableGroupBattle.IsSelectable = true;

        _inputJack.JackUI.Cursor.IsMarked = false;
        _outputJack.JackUI.Cursor.IsMarked = false;

        _inputJack.pluggingConfig.WiringChanged -= tutorialSequence.RefreshFulfilmentStatus;
        _outputJack.pluggingConfig.WiringChanged -= tutorialSequence.RefreshFulfilmentStatus;
    }
}
