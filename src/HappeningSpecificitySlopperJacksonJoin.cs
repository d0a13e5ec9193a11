/*
 * Drives a tutorial happening in which a second character joins and the player learns to move a
 * module between racks. Enter looks up both characters by configuration; if the squad lacks the
 * Jackson character, it creates one from the prefab and data file and adds it. Enter then finds
 * the transferable module and listens for its rack changes. The three progress flags are set by
 * handlers that raise statusChanged so the UI can re-read them. Exit is allowed only once the
 * transferable module is owned by the Johnson character, and Exit removes the listeners that Enter
 * added.
 */
using DG.Tweening;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;

public class HappeningSpecificitySlopperJacksonJoin : HappeningSpecificity
{
	[SerializeField]
	private string jacksonPrefabFileName;

	[SerializeField]
	private TextAsset _jacksonDataFile;

	[SerializeField]
	private ModuleConfiguration _moduleAccumulatorConfiguration;

	[SerializeField]
	private ModuleConfiguration _moduleConfigurationTransferableModule;

	[SerializeField]
	private PlayerCharacterConfiguration _playerCharacterConfigurationJackson;

	[SerializeField]
	private PlayerCharacterConfiguration _playerCharacterConfigurationJohnson;

	[SerializeField]
	private StatusEffectConfig _statusEffectConfigStartingModule;

	private Module _moduleAccumulator;
	private Module _transferableModule;
	private PlayerCharacter _playerCharacterJackson;
	private PlayerCharacter _playerCharacterJohnson;

	private bool _hasChangedBetweenRacks = false;
	public bool HasPutTransferableModuleInBackpack = false;
	public bool HasPutTransferableModuleToJohnson = false;

	public bool HasChangedBetweenRacks
	{
		get
		{
			return _hasChangedBetweenRacks;
		}
		set
		{
			// Only a real change plays the sound and raises the events, so focus changes after the
			// first one are silent while the value stays true.
			if (_hasChangedBetweenRacks != value)
			{
				_hasChangedBetweenRacks = value;

				happening.SoundConfig.Play("conditionmet");

				happening.statusChanged.Invoke();
				BasicManager<TutorialManager>.instance.tutorialChanged.Invoke();
			}
		}
	}

	public override bool CanBeExited()
	{
		// Checks the owner's Code string, so exit stays disabled while the module is in the
		// backpack or on any other character.
		return _transferableModule && _transferableModule.Owner().Code == "playercharacter-slopperjohnson";
	}

	public override void Enter()
	{
		base.Enter();

		BasicManager<RunManager>.instance.currentRun.backpack.DontShowBackpack = false;
		ModularScreen.instance.focusConfig.FocusChanged += OnFocusChanged;

		BasicManager<TutorialManager>.instance.hasSlopperJacksonJoined = true;
		BasicManager<TutorialManager>.instance.tutorialChanged.Invoke();

		_playerCharacterJackson = BasicManager<RunManager>.instance.currentRun.playerSquad.PlayerCharacters().FirstOrDefault(x => x.PlayerCharacterConfiguration == _playerCharacterConfigurationJackson);
		_playerCharacterJohnson = BasicManager<RunManager>.instance.currentRun.playerSquad.PlayerCharacters().FirstOrDefault(x => x.PlayerCharacterConfiguration == _playerCharacterConfigurationJohnson);

		if (!_playerCharacterJackson)
		{
			_playerCharacterJackson = BasicManager<PlayerCharacterFactory>.instance.InstantiatePlayerCharacter(jacksonPrefabFileName);
			BasicManager<RunManager>.instance.currentRun.playerSquad.AddCharacter(_playerCharacterJackson);

			var charData = BasicManager<PlayerCharacterFactory>.instance.LoadPlayerCharacterDataFromFile(_jacksonDataFile);
			_playerCharacterJackson.EstablishFromDataObject(charData);
		}

		// The rack-change listener added here is removed again in Exit.
		_transferableModule = BasicManager<RunManager>.instance.currentRun.playerSquad.Modules().Find(x => x.Configuration == _moduleConfigurationTransferableModule);
		_transferableModule.SocketPlacement.ChangedRack.AddListener(OnTransferableModuleRackChange);

		BasicManager<TutorialManager>.instance.ModifyInitialTurnPhasingBeforeTimelineFight();

		AttachStartingModuleLockEffectoToAccumulator();

		(BasicManager<ScreenManager>.instance.modularScreen.screenHalfCanvas as ModularScreenCanvas).ButtonNavNext.Refresh();
		(BasicManager<ScreenManager>.instance.modularScreen.screenHalfCanvas as  ModularScreenCanvas).ButtonNavPrevious.Refresh();
	}

	private void OnFocusChanged()
    {
		HasChangedBetweenRacks = true;
	}

	private void AttachStartingModuleLockEffectoToAccumulator()
	{
		// If the accumulator module is in the backpack, it is first moved onto the Johnson
		// character's rack. In either case it then gets the configured starting-module status
		// effect.
		_moduleAccumulator = BasicManager<RunManager>.instance.currentRun.playerSquad.Modules().FirstOrDefault(x => x.Configuration == _moduleAccumulatorConfiguration);
		if (_moduleAccumulator != null)
		{
			if(_moduleAccumulator.Owner() is Backpack)
			{
				_moduleAccumulator.SocketPlacement.SetToRack(_playerCharacterJohnson.ModuleRack, ModuleSocketPlacement.PreferedPositionZaltavelal.right, true, true);
			}

			StatusEffect newStatusEffectLockedStartingModule = BasicManager<StatusEffectsFactory>.instance.InstantiateStatusEffect(_statusEffectConfigStartingModule);
			_moduleAccumulator.StatusEffectBucket.AttachStatusEffect(newStatusEffectLockedStartingModule, false);
		}
	}

	private void OnTransferableModuleRackChange(ModuleRack formerRack, ModuleRack newRack)
    {
		// A move into the backpack sets its flag and plays the condition sound. A move onto the
		// Johnson character sets the other flag without a sound, and a move to any other character
		// sets neither. statusChanged is raised in every case.
		if(newRack.Owner is Backpack)
        {
			HasPutTransferableModuleInBackpack = true;

			happening.SoundConfig.Play("conditionmet");
		}
		else if(newRack.Owner as PlayerCharacter is PlayerCharacter pc)
        {
			if(pc == _playerCharacterJohnson)
            {
				HasPutTransferableModuleToJohnson = true;
			}
		}

		happening.statusChanged.Invoke();
	}

	public override void Exit()
	{
		base.Exit();

		ModularScreen.instance.focusConfig.FocusChanged -= OnFocusChanged;

		// On leaving, the transferable module gets the starting-module lock effect, created from
		// its config name rather than from the serialized config used for the accumulator.
		StatusEffect newStatusEffectLockedStartingModule = BasicManager<StatusEffectsFactory>.instance.InstantiateStatusEffect("status-modulelock-startingmodule");
		_transferableModule.StatusEffectBucket.AttachStatusEffect(newStatusEffectLockedStartingModule, false);
		
		_transferableModule.SocketPlacement.ChangedRack.RemoveListener(OnTransferableModuleRackChange);
	}
}
