/*
 * Runs a store event that trades modules between the player's squad and the store's own rack.
 * Start generates the stock data once if none is serialized. Enter then instantiates that stock
 * into the store sockets, prices every store and player module, and subscribes RefreshBalance to
 * composition changes of every rack involved. Balance is the net plasma the player would receive:
 * the prices of player-owned modules placed in the store rack, minus the prices of store-owned
 * modules dragged into player racks. Deal settles both directions at once. Exit destroys
 * store-owned modules still sitting in player racks and removes the listeners Enter added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;

public class StoreModular : Happening, IHasModuleRack
{
	public event Action<Module> PlayerHasBoughtModule;

	/// <summary>
	/// Added to the objective price of store-owned modules. For example, an objective price of 5
	/// with priceModifier 0 gives a price of 6.
	/// </summary>
	public int SurchargeWhenSellingToPlayer = 1;

	/// <summary>
	/// Added to the objective price of player-owned modules, so the default of -1 makes the store
	/// pay less. An objective price of 5 gives 4, and an objective price of 1 is clamped up to 1 by
	/// EstimatePrice.
	/// </summary>
	public int ReductionWhenBuyingFromPlayer = -1;

	/// <summary>
	/// Used only when ModuleData is empty at Start, to generate the stock.
	/// </summary>
	public int TreasureClass;

	[SerializeField]
	[FormerlySerializedAs("moduleRack")]
	protected ModuleRack _moduleRack;

	/// <summary>
	/// Entry i is placed into store socket i by ProduceGoods, so the list must not be longer than
	/// the rack's socket list.
	/// </summary>
	public List<DataObjectModule> ModuleData = new List<DataObjectModule>();

	[SerializeField]
	private int _balance;

	public ModuleRack ModuleRack => _moduleRack;

	/// <summary>
	/// BalanceChanged fires only on a real change. Because RefreshBalance resets to 0 and then
	/// accumulates, listeners can see intermediate values during a refresh.
	/// </summary>
	public int Balance
	{
		get
		{
			return _balance;
		}
		set
		{
			if (value != _balance)
			{
				_balance = value;
				this.BalanceChanged?.Invoke();
			}
		}
	}

	/// <summary>
	/// Resolved from the current run on every access rather than cached.
	/// </summary>
	private PlayerSquad PlayerSquad => BasicManager<RunManager>.instance.currentRun.playerSquad;

	public event System.Action BalanceChanged;

	/// <summary>
	/// Player-owned, negotiable modules that the player has put into the store rack. A new list is
	/// built on each call.
	/// </summary>
	public List<Module> ModulesToBuyFromPlayer => ModuleRack.Modules.Where((Module x) => !x.ModuleTrading.NotNegotiable && x.ModuleTrading.BelongsToPlayer).ToList();

	/// <summary>
	/// Store-owned modules sitting in player racks (backpack included): these are the ones the player
	/// will buy on Deal.
	/// </summary>
	public List<Module> ModulesToSellToPlayer => PlayerSquad.Modules(includeBackpack: true).Where((Module x) => !x.ModuleTrading.NotNegotiable && !x.ModuleTrading.BelongsToPlayer).ToList();

	/// <summary>
	/// The event can only be left when nothing is pending in either direction, so the player must
	/// either deal or move the modules back.
	/// </summary>
	public override bool CanBeExited()
	{
		if (ModulesToBuyFromPlayer.Count == 0)
		{
			return ModulesToSellToPlayer.Count == 0;
		}
		return false;
	}

	public override void Start()
	{
		base.Start();
		if (BasicManager<TutorialManager>.IsInstanceValid)
		{
			BasicManager<TutorialManager>.instance.HasOpenedVendingMachine = true;
		}
		// Stock that is already serialized or assigned is kept; generation happens only when the
		// list is empty.
		if (ModuleData.Count == 0)
		{
			StoreGenerationOperation storeGenerationOperation = new StoreGenerationOperation(TreasureClass);
			storeGenerationOperation.Perform();
			ModuleData = storeGenerationOperation.ModuleData;
		}
		// Forwards rack and screen state changes as status changes. These listeners are removed in
		// OnDestroy, not in Exit.
		ModuleRack.moduleCompositionChanged.AddListener(statusChanged.Invoke);
		ModularScreen.instance.ModularStateChanged.AddListener(statusChanged.Invoke);
	}

	/// <summary>
	/// Sets the price from the objective price plus the module's own modifier plus the
	/// direction-specific adjustment, with a floor of 1. Non-negotiable modules keep their current
	/// price.
	/// </summary>
	public void EstimatePrice(ModuleTrading moduleTrading)
	{
		if (!moduleTrading.NotNegotiable)
		{
			if (moduleTrading.BelongsToPlayer)
			{
				moduleTrading.CurrentPrice = Mathf.Max(1, EconomyManager.ModuleObjectivePrice(moduleTrading.TreasureClassLevel, moduleTrading.Rarity) + moduleTrading.priceModifier + ReductionWhenBuyingFromPlayer);
			}
			else
			{
				moduleTrading.CurrentPrice = Mathf.Max(1, EconomyManager.ModuleObjectivePrice(moduleTrading.TreasureClassLevel, moduleTrading.Rarity) + moduleTrading.priceModifier + SurchargeWhenSellingToPlayer);
			}
		}
	}

	public override void Enter()
	{
		base.Enter();
		ProduceGoods();
		// Prices are all set before this first RefreshBalance, so the initial balance uses final
		// prices. The moduleCreated listener prices any module created while the store is open.
		ModuleRack.moduleCompositionChanged.AddListener(RefreshBalance);
		BasicManager<ModuleFactory>.instance.moduleCreated.AddListener(Evaluate);
		EvaluatePlayerModules();
		foreach (ModuleRack item in PlayerSquad.ModuleRacks(includeBackpack: true))
		{
			item.moduleCompositionChanged.AddListener(RefreshBalance);
		}
		RefreshBalance();
		BasicManager<ScreenManager>.instance.SetToLayout(ScreenModeLeft.modular, ScreenModeRight.events);
	}

	protected void ProduceGoods()
	{
		for (int i = 0; i < ModuleData.Count; i++)
		{
			Module module = BasicManager<ModuleFactory>.instance.InstantiateModule(ModuleData[i]);
			// Ownership is cleared before pricing, so EstimatePrice takes the surcharge branch for
			// store stock.
			module.ModuleTrading.BelongsToPlayer = false;
			module.SocketPlacement.SetToSocket(ModuleRack.Sockets[i], disallowTweenMovement: false);
			EstimatePrice(module.ModuleTrading);
		}
	}

	public void Evaluate(Module module)
	{
		EstimatePrice(module.ModuleTrading);
	}

	/// <summary>
	/// Reprices the whole squad, backpack included, with the buy-from-player reduction.
	/// </summary>
	public void EvaluatePlayerModules()
	{
		foreach (Module item in PlayerSquad.Modules(includeBackpack: true))
		{
			EstimatePrice(item.ModuleTrading);
		}
	}

	public void RefreshBalance()
	{
		Balance = 0;
		foreach (Module item in ModulesToBuyFromPlayer)
		{
			Balance += item.ModuleTrading.CurrentPrice;
		}
		foreach (Module item2 in ModulesToSellToPlayer)
		{
			Balance -= item2.ModuleTrading.CurrentPrice;
		}
	}

	/// <summary>
	/// After settlement every bought module is marked store-owned and every sold module
	/// player-owned. Both lists then come back empty, and RefreshBalance sets Balance to 0.
	/// </summary>
	public void Deal()
	{
		SoundConfig?.Play("chime");
		foreach (Module item in ModulesToBuyFromPlayer)
		{
			BuyFromPlayer(item.ModuleTrading);
		}
		// The list is built before the loop, because SellToPlayer flips ownership and that removes
		// each module from the filter.
		foreach (Module item2 in ModulesToSellToPlayer.ToList())
		{
			SellToPlayer(item2.ModuleTrading);
		}
		RefreshBalance();
		statusChanged.Invoke();
	}

	/// <summary>
	/// Puts the module into the focused character's rack when that rack has a free socket for it.
	/// Otherwise the squad receives it.
	/// </summary>
	public void TakeModuleFromStore(Module pickedModule)
	{
		if (ModularScreen.instance.focusConfig.Focusing is PlayerCharacter playerCharacter && playerCharacter.ModuleRack.HasEmptySocket(pickedModule))
		{
			pickedModule.SocketPlacement.SetToRack(playerCharacter.ModuleRack);
		}
		else
		{
			BasicManager<RunManager>.instance.currentRun.playerSquad.Receive(pickedModule);
		}
	}

	public void SellToPlayer(ModuleTrading moduleTrading)
	{
		// Plasma is spent at the current store price before ownership flips. EstimatePrice then
		// reprices the module with the reduction, because it is now player-owned.
		BasicManager<EconomyManager>.instance.SpendPlasma(moduleTrading.CurrentPrice);
		moduleTrading.BelongsToPlayer = true;
		this.PlayerHasBoughtModule?.Invoke(moduleTrading.Module);
		EstimatePrice(moduleTrading);
		if (BasicManager<TutorialManager>.IsInstanceValid)
		{
			BasicManager<TutorialManager>.instance.ModuleBoughtInCamp = moduleTrading.Module;
		}
	}

	public void BuyFromPlayer(ModuleTrading moduleTrading)
	{
		// Ownership flips first. Unity defers the Destroy, so the module would otherwise still
		// match the buy list for the rest of the frame.
		moduleTrading.BelongsToPlayer = false;
		BasicManager<EconomyManager>.instance.ReceivePlasma(moduleTrading.CurrentPrice);
		UnityEngine.Object.Destroy(moduleTrading.Entity.gameObject);
	}

	/// <summary>
	/// Only store-owned modules left in player racks are destroyed. Player-owned modules are not
	/// touched.
	/// </summary>
	public override void Exit()
	{
		base.Exit();
		DestroyGoods();
		foreach (ModuleRack item in PlayerSquad.ModuleRacks(includeBackpack: true))
		{
			item.moduleCompositionChanged.RemoveListener(RefreshBalance);
		}
		ModuleRack.moduleCompositionChanged.RemoveListener(RefreshBalance);
		BasicManager<ModuleFactory>.instance.moduleCreated.RemoveListener(Evaluate);
	}

	protected void DestroyGoods()
	{
		foreach (Module item in ModulesToSellToPlayer.ToList())
		{
			UnityEngine.Object.Destroy(item.gameObject);
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		// The bool checks skip Unity objects that have already been destroyed during teardown.
		if ((bool)ModuleRack)
		{
			ModuleRack.moduleCompositionChanged.RemoveListener(statusChanged.Invoke);
		}
		if ((bool)ModularScreen.instance)
		{
			ModularScreen.instance.ModularStateChanged.RemoveListener(statusChanged.Invoke);
		}
	}
}
