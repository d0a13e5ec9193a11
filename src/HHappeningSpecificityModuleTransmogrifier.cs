/*
 * Runs a station that replaces the module placed in its rack's first socket with a newly generated
 * one. Enter checks the squad first: if no module passes IsModuleValid, the station is marked used
 * and a fixed module is placed in socket 0 instead. Click checks Status and whether a module is
 * present, then starts the Use coroutine. Use consumes the placed module, rolls a replacement and
 * puts it back in the same socket. _transmogrifiedModule holds the latest module produced here,
 * and GetReference and GetTargets report it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

public class HHappeningSpecificityModuleTransmogrifier : HappeningSpecificityModuleStation
{
	public const string moduleToFindFileName = "module-toggledtransmogrifier-found";

	[SerializeField]
	private Module _transmogrifiedModule;

	public override Basic GetReference(BasicSequence sequence = null)
    {
		return _transmogrifiedModule;
    }

	public override List<Basic> GetTargets(BasicSequence sequence = null)
	{
		return new List<Basic>() { _transmogrifiedModule };
	}

	protected bool PlayerHasNoModuleToTransmogrify()
    {
		// True only when no squad module passes the same test as IsModuleValid, meaning every
		// module is either flagged as not transmogrifiable or locked to its rack.
		return !BasicManager<RunManager>.instance.currentRun.playerSquad.Modules().Any(x => !x.ModuleSettings.CannotBeTransmogrified && !x.SocketPlacement.IsLockedToRack());
    }

	public bool IsModuleValid(Module module)
    {
		return !module.ModuleSettings.CannotBeTransmogrified && !module.SocketPlacement.IsLockedToRack();
	}

	public override void Enter()
	{
		if (PlayerHasNoModuleToTransmogrify())
		{
			Status = HappeningStationStatus.hasBeenUsed;

			InstantiateModuleToFind();

			happening.statusChanged.Invoke();

			ForceSelectionToModule(_transmogrifiedModule);
		}
		base.Enter();
	}

	protected void InstantiateModuleToFind()
	{
		DataObjectModule moduleData = BasicManager<ModuleFactory>.instance.GetModuleData(moduleToFindFileName);

		_transmogrifiedModule = BasicManager<ModuleFactory>.instance.InstantiateModule(moduleData, false, false);
		// The module goes straight into socket 0, and drops there are then forbidden so nothing
		// else can be added to this rack.
		_transmogrifiedModule.SocketPlacement.SetToSocket(ModuleRack.Sockets[0], true, true);
		ModuleRack.Sockets[0].interactivity.DropForbidden = true;
	}

	public override void Click()
	{
		base.Click();

		// The checks run in this order: a used station reports an error, a transformation in
		// progress ignores the click, and an empty rack reports that a module is needed. Only
		// after all three does Use start.
		if (Status == HappeningStationStatus.hasBeenUsed)
		{
			happening.levelSequence.Level.SoundConfig?.Play("error");
			BasicManager<MessagingManager>.instance.CreateScreenMessage(BasicManager<ScreenManager>.instance.eventScreenRight, MessageType.error, happening, "error-happening-station-alreadyused");
			return;
		}
		else if (Status == HappeningStationStatus.inUse)
		{
			return;
		}
		else if (!IsModulePlaced())
		{
			BasicManager<MessagingManager>.instance.CreateScreenMessage(BasicManager<ScreenManager>.instance.eventScreenRight, MessageType.error, happening, "happening-error-nomodule");
			return;
		}

		StartCoroutine(Use());
		return;
	}

	public override IEnumerator Use()
	{
		happening.SoundConfig.Play("launch");

		// Drops are forbidden before the first wait so no other module can be added to socket 0
		// while the placed one is being transformed.
		ModuleRack.Sockets[0].interactivity.DropForbidden = true;

		Module moduleToTransform = ModuleRack.Modules[0];
		ForceSelectionToModule(moduleToTransform);

		// inUse is not hasBeenUsed; it marks the running transformation, and Click ignores
		// clicks while it is set.
		Status = HappeningStationStatus.inUse;

		yield return BasicManager<TimingManager>.instance.WaitForSeconds(0.3f);

		moduleToTransform.ModulePhysicalRepresentation.Animator.SetBool("isJittering", true);
		moduleToTransform.StatusEffectBucket.IsAffected = StatusAffection.buffed;

		yield return BasicManager<TimingManager>.instance.WaitForSeconds(1f);

		// Random.value lies in [0, 1], so the first branch, a drop fixed to rare rarity, is taken
		// about 12% of the time; otherwise both rarity and drop slot are drawn at random. Both
		// branches pass the consumed module's treasure class and configuration.
		float condition = Random.value;
		ModuleDropOperation moduleDropOperation = null;
		if (condition > 0.88f)
		{
			moduleDropOperation = new ModuleDropOperation(moduleToTransform.ModuleTrading.TreasureClass, ModuleRarity.rare, new List<ModuleDropSlot>(), new List<ModuleConfiguration>() { moduleToTransform.Configuration }, false);
		}
		else
		{
			moduleDropOperation = new ModuleDropOperation(
				moduleToTransform.ModuleTrading.TreasureClass,
				ModuleDropOperation.RandomModuleRarity(1f, 0.56f),
				ModuleDropOperation.ListWithRandomModuleDropSlot(0.33f, 0.33f, 0.33f),
				new List<ModuleConfiguration>() { moduleToTransform.Configuration }
				, false
				);
		}

		moduleDropOperation.Perform();
		_transmogrifiedModule = BasicManager<ModuleFactory>.instance.InstantiateModule(moduleDropOperation.SelectedModuleData, false, false);

		// If no module could be made, the coroutine stops here, before the old module is
		// destroyed.
		if (!_transmogrifiedModule)
		{
			Debug.LogError("[HappeningModuleTransmogrifier] Could not generate module", this);
			yield break;
		}

		// Waits one frame after creating the new module before destroying the old one and seating
		// the new one in socket 0.
		yield return null;

		Destroy(moduleToTransform.gameObject);

		_transmogrifiedModule.ModuleTrading.BelongsToPlayer = true;
		_transmogrifiedModule.SocketPlacement.SetToSocket(ModuleRack.Sockets[0], true, true);

		Status = HappeningStationStatus.hasBeenUsed;

		_transmogrifiedModule.StatusEffectBucket.IsAffected = StatusAffection.buffed;

		foreach (var item in _animationCommandsOnAction)
		{
			yield return item.Execute(BasicManager<SequenceQueue>.instance.CurrentSequence);
		}

		yield return BasicManager<TimingManager>.instance.WaitForSeconds(.25f);

		_transmogrifiedModule.StatusEffectBucket.IsAffected = StatusAffection.none;

		ForceSelectionToModule(_transmogrifiedModule);
	}
}
