/*
 * Runs a tutorial step in which one wire must join the generator's first output to the
 * regeneration vault's first input. Start blocks battle selection and looks both modules up in the
 * squad. It subscribes each jack's wiring changes to the sequence's fulfilment refresh, hooks
 * RefreshJackMarking to fulfilment changes and refreshes once. While the step is unfulfilled the
 * jacks are marked; close clears the marks, unsubscribes the wiring handlers and re-enables battle
 * selection.
 */
using System.Collections;
using UnityEngine;

public class TutorialSequenceSpecificityChargeRegenerationCell : TutorialSequenceSpecificity
{
    [SerializeField] private SelectableGroup    _selectableGroupBattle;
    [SerializeField] ModuleConfiguration _moduleConfigurationRegenerationVault;
    [SerializeField] private ModuleConfiguration    _moduleConfigurationGenerator;

    Module _regenerationVault;
    Module _generator;

    Jack _inputJackRegenerationVault;
    Jack _outputJackGenerator;

    /// <summary>
    /// A missing vault counts as fulfilled; otherwise both jacks need a wire and it must be the
    /// same wire. Example: generator wired to a blaster and vault wired elsewhere gives two
    /// different wires, so false.
    /// </summary>
    public override bool IsConditionFulfilled => !_regenerationVault || (_inputJackRegenerationVault.pluggingConfig.Wire && _outputJackGenerator.pluggingConfig.Wire && _inputJackRegenerationVault.pluggingConfig.Wire == _outputJackGenerator.pluggingConfig.Wire);

    public override void OnStartTutorialSequence()
    {
        base.OnStartTutorialSequence();

        _selectableGroupBattle.IsSelectable = false;

        _regenerationVault = BasicManager<RunManager>.instance.currentRun.playerSquad.Modules(true).Find(x => x.Configuration == _moduleConfigurationRegenerationVault);
        if (_regenerationVault)
        {
            _inputJackRegenerationVault = _regenerationVault.inputJackConfig.inputs[0];
            _inputJackRegenerationVault.pluggingConfig.WiringChanged += tutorialSequence.RefreshFulfilmentStatus;
        }

        _generator = BasicManager<RunManager>.instance.currentRun.playerSquad.Modules(true).Find(x => x.Configuration == _moduleConfigurationGenerator);
        _outputJackGenerator = _generator.outputJackConfig.outputs[0];
        _outputJackGenerator.pluggingConfig.WiringChanged += tutorialSequence.RefreshFulfilmentStatus;

        // Registered before the first refresh below, so a status change that refresh reports
        // already reaches the markings.
        tutorialSequence.fulfilmentStatusChanged.AddListener(RefreshJackMarking);

        tutorialSequence.RefreshFulfilmentStatus();

        // Selection is forced only for navigation input, only when the vault exists and the wiring
        // is not yet done.
        if (_regenerationVault && !IsConditionFulfilled && BasicManager<InputManager>.IsInstanceValid && BasicManager<InputManager>.instance.IsUsingNavigation)
        {
            StartCoroutine(ForceSelectionToBladeAfterAFrame());
        }
    }

    IEnumerator ForceSelectionToBladeAfterAFrame()
    {
        yield return new WaitForEndOfFrame();

        BasicManager<InputManager>.instance.GameInputController.ForceSelection(_regenerationVault.SocketPlacement.Socket.RepresentationConfig.Selectable);
        BasicManager<InputManager>.instance.GameInputController.ChangeState(GameInputController.State.Navigation);
    }

    public void RefreshJackMarking()
    {
        // Reads the sequence's status rather than this class's own condition; the vault jack is
        // touched only when the vault was found.
        if(tutorialSequence.IsConditionFulfilled)
        {
            if (_regenerationVault) _inputJackRegenerationVault.JackUI.Cursor.IsMarked = false;
            _outputJackGenerator.JackUI.Cursor.IsMarked = false;
        }
        else
        {
            if (_regenerationVault) _inputJackRegenerationVault.JackUI.Cursor.IsMarked = true;
            _outputJackGenerator.JackUI.Cursor.IsMarked = true;
        }
    }
    public override void OnCloseTutorialSequence()
    {
        base.OnCloseTutorialSequence();

        _selectableGroupBattle.IsSelectable = true;

        if (_regenerationVault) _inputJackRegenerationVault.JackUI.Cursor.IsMarked = false;
        _outputJackGenerator.JackUI.Cursor.IsMarked = false;

        if (_regenerationVault) _inputJackRegenerationVault.pluggingConfig.WiringChanged -= tutorialSequence.RefreshFulfilmentStatus;
        _outputJackGenerator.pluggingConfig.WiringChanged -= tutorialSequence.RefreshFulfilmentStatus;
    }
}
