/*
 * Keeps a module's trading state: ownership, treasure class, rarity, price and negotiation flags.
 * The setters for ownership, treasure class, rarity and price raise matching C# events. Treasure
 * class and rarity share rarityChanged, so listeners to that event hear both. The buy and sell
 * checks combine the ownership flag with the type of the module's current owner. The save methods
 * round-trip ownership, negotiation, treasure class, rarity and price modifier through a
 * DataObjectModuleTrading.
 */
using System;
using System.Linq;
using UnityEngine;

public class ModuleTrading : BasicConfig, ISerializable
{
	public event System.Action rarityChanged;

	public event System.Action priceChanged;

	public event System.Action ownershipChanged;

	public Module Module => Entity as Module;

	[SerializeField]
	[UnityEngine.Serialization.FormerlySerializedAs("belongsToPlayer")]
	protected bool _belongsToPlayer;

	[SerializeField]
	[UnityEngine.Serialization.FormerlySerializedAs("treasureClass")]
	protected TreasureClass _treasureClass;

	[SerializeField]
	[UnityEngine.Serialization.FormerlySerializedAs("rarity")]
	protected ModuleRarity _rarity;

	public bool NotNegotiable;

	public int priceModifier;

	[SerializeField]
	[UnityEngine.Serialization.FormerlySerializedAs("currentPrice")]
	protected int _currentPrice;

	public bool BelongsToPlayer
	{
		get
		{
			return _belongsToPlayer;
		}
		set
		{
			_belongsToPlayer = value;
			this.ownershipChanged?.Invoke();
		}
	}

	public TreasureClass TreasureClass
	{
		get
		{
			return _treasureClass;
		}
		set
		{
			_treasureClass = value;
			this.rarityChanged?.Invoke();
		}
	}

	/// <summary>
	/// Returns 0 when no treasure class is set, so saving such a module writes level 0.
	/// </summary>
	public int TreasureClassLevel
	{
		get
		{
			if (_treasureClass == null)
			{
				return 0;
			}
			return _treasureClass.Level;
		}
	}

	public ModuleRarity Rarity
	{
		get
		{
			return _rarity;
		}
		set
		{
			_rarity = value;
			this.rarityChanged?.Invoke();
		}
	}

	public int CurrentPrice
	{
		get
		{
			return _currentPrice;
		}
		set
		{
			_currentPrice = value;
			this.priceChanged?.Invoke();
		}
	}

	/// <summary>
	/// True only when the player does not own the module but its owner is a PlayerCharacter or a
	/// Backpack.
	/// </summary>
	public bool IsToBeBoughtByPlayer
	{
		get
		{
			if (!BelongsToPlayer)
			{
				if (!(Module.Owner() is PlayerCharacter))
				{
					return Module.Owner() is Backpack;
				}
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// True only when the player owns the module and its owner is a StoreModular.
	/// </summary>
	public bool IsToBeSoldByPlayer
	{
		get
		{
			if (BelongsToPlayer)
			{
				return Module.Owner() is StoreModular;
			}
			return false;
		}
	}

	/// <summary>
	/// Returns false when no valid EconomyManager exists, so the check fails instead of reaching a
	/// missing manager.
	/// </summary>
	public bool SufficientPlasmaToBuyThis()
	{
		if (BasicManager<EconomyManager>.IsInstanceValid)
		{
			return BasicManager<EconomyManager>.instance.HasSufficientPlasma(CurrentPrice);
		}
		return false;
	}

	/// <summary>
	/// Steps common to uncommon and uncommon to rare; any other rarity is left as it is.
	/// </summary>
	public void UpgradeRarity()
	{
		UnityEngine.Debug.Log("Upgrading Rarity of " + Module.Configuration.name + " from " + Rarity.ToString());
		if (Rarity == ModuleRarity.common)
		{
			Rarity = ModuleRarity.uncommon;
		}
		else if (Rarity == ModuleRarity.uncommon)
		{
			Rarity = ModuleRarity.rare;
		}
	}

	public void EstablishFromDataObject(DataObject dataObject)
	{
		// The treasure class is stored as its level and resolved back through TreasureManager.
		// Assigning through the properties fires ownershipChanged once and rarityChanged twice
		// during loading.
		DataObjectModuleTrading dataObjectModuleTrading = dataObject as DataObjectModuleTrading;
		BelongsToPlayer = dataObjectModuleTrading.belongsToPlayer;
		NotNegotiable = dataObjectModuleTrading.notNegotiable;
		TreasureClass = BasicManager<TreasureManager>.instance.GetTreasureClass(dataObjectModuleTrading.treasureClass);
		Rarity = dataObjectModuleTrading.rarity;
		priceModifier = dataObjectModuleTrading.priceModifier;
	}

	public DataObject ToDataObject(DataObject dataObject)
	{
		(dataObject as DataObjectModuleTrading).belongsToPlayer = BelongsToPlayer;
		(dataObject as DataObjectModuleTrading).notNegotiable = NotNegotiable;
		(dataObject as DataObjectModuleTrading).treasureClass = TreasureClassLevel;
		(dataObject as DataObjectModuleTrading).rarity = _rarity;
		(dataObject as DataObjectModuleTrading).priceModifier = priceModifier;
		return dataObject as DataObjectModuleTrading;
	}
}
