/*
 * Runs one loot choice: the modules described by LootData are spawned into the rack's sockets. The
 * player may take one of them, skip for plasma, pay to reroll the options, or pay to revive a dead
 * character. Taking, skipping and reviving all set HasPicked and bar the remaining modules, which
 * blocks further choices; rerolling replaces the options and leaves the choice open. While a
 * TutorialManager instance exists, skipping, rerolling and reviving are all unavailable. Continue
 * marks the loot sequence finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LootSelection : Basic, IRepresentable, IHasModuleRack, IHasFMODSound
{
	[field: SerializeField]
	public RepresentationConfig RepresentationConfig { get; private set; }

	[field: SerializeField]
	public FMODSoundConfig SoundConfig { get; private set; }

	[field: SerializeField]
	public LevelSequence LevelSequence { get; set; }

	[field: SerializeField]
	public LootSelectionSequence LootSequence { get; private set; }

	[field: SerializeField]
	public ModuleRack ModuleRack { get; private set; }

	[field: SerializeField]
	public DataObjectLootSelection LootData { get; set; }

	[SerializeField]
	public LootSelectionAnimations Animations;

	[SerializeField]
	private bool _hasPicked = false;
	public bool HasPicked
	{
		get
		{
			return _hasPicked;
		}
		set
		{
			_hasPicked = value;
			PicksChanged?.Invoke();
		}
	}

	public event System.Action PicksChanged;

	public event System.Action LootModulesInstantiated;

	public event System.Action LootModulesDestroyed;


	[Header("Skip")]
	public bool SkipIllegal = false;

	[SerializeField]
	private int _skipReward = 2;

	public event System.Action SkipRewardChanged;

	public int SkipReward
	{
		get { return _skipReward; }
		set
		{
			_skipReward = value;
			SkipRewardChanged?.Invoke();
		}
	}

	public bool CanSkip
	{
		get
		{
			return
				!BasicManager<TutorialManager>.IsInstanceValid
				&& !HasPicked
				&& !SkipIllegal;
		}
	}

	[Header("Reroll")]
	public bool RerollIllegal = false;

	[SerializeField]
	protected int _rerollCost = 1;

	public UnityEngine.Events.UnityEvent RerollCostChanged = new UnityEngine.Events.UnityEvent();

	public bool CanReroll
	{
		get
		{
			return
				!BasicManager<TutorialManager>.IsInstanceValid
				&& !HasPicked
				&& !RerollIllegal
				&& CurrentRun.economy.Plasma >= RerollCost;
		}
	}

	public int RerollCost
	{
		get
		{
			return _rerollCost;
		}
		set
		{
			_rerollCost = value;
			RerollCostChanged.Invoke();
		}
	}

	[Header("Revive")]
	public bool ReviveIllegal = false;

	public bool CanRevive
	{
		get
		{
			if (BasicManager<TutorialManager>.IsInstanceValid
				|| HasPicked
				|| ReviveIllegal
				|| !BasicManager<RunManager>.IsInstanceValid
				|| CurrentRun == null
				|| CurrentRun.DifficultyConfiguration.AllowsReviveOnLoot == false)
			{
				return false;
			}

			// Beyond the run and difficulty checks above, a revive needs at least one dead
			// character and enough plasma for ReviveCost.
			return CurrentRun.playerSquad.PlayerCharacters().Any(x => x.HPConfig.IsDead) && CurrentRun.economy.Plasma >= ReviveCost;
		}
	}

	public int ReviveCost
	{
		get
		{
			// The cost grows with both the run handicap and the chapter: with no handicap in
			// chapter 2 a revive costs 1 + 0 + 2 = 3. Each revive raises the handicap, so the next
			// one costs one more.
			return 1 + CurrentRun.RunHandicap.ReviveCostHandicap + CurrentRun.worldManager.CurrentChapter.ID;
		}
	}


	public Run CurrentRun
	{
		get
		{
			return BasicManager<RunManager>.instance.currentRun;
		}
	}

	public List<Module> LootModules
	{
		get
		{
			// Has one entry per socket, with null for an empty socket, so callers filter out
			// nulls.
			return this.ModuleRack.Sockets.Select(x => x.Module).ToList();
		}
	}

	public override void Start()
	{
		base.Start();

		name = "Loot Selection (TC " + LootData.TreasureClassID + ")";

		// Setting HasPicked through the property, invoking RerollCostChanged and refreshing the
		// skip reward let listeners pick up the starting values.
		HasPicked = false;

		if (LevelSequence)
		{
			transform.SetParent(LevelSequence.transform);
		}
		
		SoundConfig.Play("begin");

		RerollCostChanged?.Invoke();

		RefreshSkipReward();
	}

	private void DestroyLootOptions()
	{
		foreach (Module instantiatedModule in LootModules.Where(x => x != null))
		{
			Destroy(instantiatedModule.gameObject);
		}

		SoundConfig.Play("dump");

		LootModulesDestroyed?.Invoke();
	}

	private void RefreshSkipReward()
	{
		if (LootData.ModuleData.Count > 0)
		{
			// Skip pays one less than the price of the first module's rarity in this treasure
			// class, but never less than 2. A price of 5 gives 4, a price of 2 gives 2, and an
			// empty loot list also gives 2.
			SkipReward = Mathf.Max(2, EconomyManager.ModuleObjectivePrice(LootData.TreasureClassID, LootData.ModuleData.First().TradingConfig.rarity) - 1);
		}
		else
		{
			SkipReward = 2;
		}
	}

	public void Skip()
	{
		CurrentRun.economy.ReceivePlasma(SkipReward);
		HasPicked = true;
		BarUnpickedModules(null);
	}

	public void Reroll()
	{
		int count = LootData.ModuleData.Count;

		// The current cost is spent before it rises, so with the default cost of 1 the first
		// reroll costs 1 and the next costs 2.
		CurrentRun.economy.SpendPlasma(RerollCost);
		RerollCost++;

		DestroyLootOptions();

		// A new loot set with the same treasure class, grade and option count replaces LootData;
		// HasPicked is left unchanged.
		LootGenerationOperation nextGen = new LootGenerationOperation(LootData.TreasureClassID, LootData.grade, count);
		nextGen.Perform();

		LootData = nextGen.LootData;

		StartCoroutine(InstantiateLootModulesFromData());
	}

	public void Revive()
	{
		// The cost is charged before the handicap rises. Only the first dead character found is
		// revived, and it is then healed by 2.
		CurrentRun.economy.SpendPlasma(ReviveCost);
		CurrentRun.RunHandicap.ReviveCostHandicap++;
		var deadPC = CurrentRun.playerSquad.PlayerCharacters().Find(x => x.HPConfig.IsDead);
		ModularScreen.instance.focusConfig.Focus(deadPC);
		deadPC.HPConfig.Revive();

		deadPC.HPConfig.Heal(Charge.Instantiate(LootSequence, 2));
		HasPicked = true;
		BarUnpickedModules(null);

	}

	public IEnumerator InstantiateLootModulesFromData()
	{
		// Shuffle so that modules are not in the same order
		LootData.ModuleData.Shuffle();

		// The rack must have at least as many sockets as there are module entries, since after the
		// shuffle entry i goes into socket i.
		var count = LootData.ModuleData.Count;

		//Reposition sockets
		var physicalRack = this.RepresentationConfig.PhysicalRepresentation() as ModuleRackPhysicalRepresentationLootSelection;
		if (physicalRack != null)
		{
			physicalRack.UpdateSocketPositions(count);
		}
		else
		{
			Debug.LogError("Failed to update loot selection socket positions");
		}

		// Spawn Modules
		for (int i = 0; i < count; i++)
		{
			var socket = this.ModuleRack.Sockets[i];
			var instantiatedModule = BasicManager<ModuleFactory>.instance.InstantiateModule(LootData.ModuleData[i]);

			// Each module gets one frame after creation before it is seated and animated.
			yield return null;

			instantiatedModule.SocketPlacement.SetToSocket(socket);

			Animations.PerformAnimationsOnInstantiatedModule(instantiatedModule);

			yield return BasicManager<TimingManager>.instance.WaitForSeconds(Animations.WaitBetweenModuleInstantiations);
		}

		LootModulesInstantiated?.Invoke();
	}

	public void Continue()
	{
		LootSequence.Phase = SequencePhase.finished;
	}

	public bool TryPick(Module selectedModule)
	{
		if (HasPicked)
		{
			selectedModule.SocketPlacement.SoundConfig.Play("locked");
			selectedModule.RepresentationConfig.CreateWorldMessage("error-nomorelootpicks", MessageType.error);
			return false;
		}

		Pick(selectedModule);
		return true;
	}

	protected void Pick(Module pickedModule)
	{
		HasPicked = true;
		this.SoundConfig?.Play("complete");

		pickedModule.ModuleTrading.BelongsToPlayer = true;
		// The module goes to the focused character's rack when that rack has a free socket for it;
		// otherwise the squad receives it.
		if (ModularScreen.instance.focusConfig.Focusing is PlayerCharacter pc && pc.ModuleRack.HasEmptySocket(pickedModule))
		{
			pickedModule.SocketPlacement.SetToRack(pc.ModuleRack, ModuleSocketPlacement.PreferedPositionZaltavelal.right, true, true);
		}
		else
		{
			CurrentRun.playerSquad.Receive(pickedModule);
		}

		Animations.SpawnVFXOnPickedModule(pickedModule);

		BasicManager<SequenceQueue>.instance.SequenceChanged.Invoke();

		AnalyticsManager.instance.SendAnalyticsEvent(
			"lootPick", 
			new Dictionary<string, object>()
			{
				{"pickedModuleCode", pickedModule.Configuration.name},
				{"moduleRarity", pickedModule.ModuleTrading.Rarity.ToString()},
				{"treasureClass", pickedModule.ModuleTrading.TreasureClassLevel}
			}
			);

		// Sends one lootNotPick event for each other spawned module, and each event also names the
		// picked module.
		foreach (Module m in LootModules)
		{
			if (m != pickedModule && m != null)
			AnalyticsManager.instance.SendAnalyticsEvent("lootNotPick",
				new Dictionary<string, object>()
				{
					{"pickedModuleCode", pickedModule.Configuration.name},
					{"ignoredModuleCode", m.Configuration.name},
					{"moduleRarity", m.ModuleTrading.Rarity.ToString()},
					{"treasureClass", m.ModuleTrading.TreasureClassLevel}
				}
			);
		}
		BarUnpickedModules(pickedModule);
	}

	public void BarUnpickedModules(Module pickedModule)
	{
		// With a null picked module, as passed by Skip and Revive, every occupied socket is barred
		// from dragging.
		foreach (SocketModule socket in this.ModuleRack.Sockets.Where(x => x.Module && x.Module != pickedModule))
		{
			socket.interactivity.DragForbidden = true;
		}
		StartCoroutine(Animations.PlayBarringAnimations(pickedModule));
	}

}
