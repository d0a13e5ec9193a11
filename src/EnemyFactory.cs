/*
 * Loads every EnemyConfiguration asset under "enemies/configurations" at Awake, answers lookups by
 * asset name, and turns configurations or names into enemy prefabs under "enemies/prefabs/".
 * Loaded prefabs are cached by resource path. Enemy creation paths all end in the private prefab
 * overload, which stamps each new enemy with the next value of a running counter. Squads are built
 * from their own prefab and placed under the battle's level. OnDestroy empties the prefab cache
 * before asking Resources to unload unused assets.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EnemyFactory : BasicManager<EnemyFactory>
{
	public GameObject enemySquadPrefab;

	private readonly List<EnemyConfiguration> _enemyConfigurations = new List<EnemyConfiguration>();

	private readonly Dictionary<string, GameObject> _loadedEnemyPrefabs = new Dictionary<string, GameObject>();

	/// <summary>
	/// Starts at 0 and only grows, so the first enemy instantiated gets identifier 0, the second 1,
	/// and so on. No code here resets it.
	/// </summary>
	private int _uniqueIdentifierRunning;

	public override void Awake()
	{
		base.Awake();
		ImportEnemyConfigurations();
	}

	public override void OnDestroy()
	{
		// The cache is emptied first so this factory no longer holds the prefabs when
		// UnloadUnusedAssets runs.
		_loadedEnemyPrefabs.Clear();
		Resources.UnloadUnusedAssets();
		base.OnDestroy();
	}

	private void ImportEnemyConfigurations()
	{
		EnemyConfiguration[] array = Resources.LoadAll<EnemyConfiguration>("enemies/configurations");
		foreach (EnemyConfiguration item in array)
		{
			_enemyConfigurations.Add(item);
		}
	}

	public bool HasEnemy(EnemyConfiguration enemyConfiguration)
	{
		return _enemyConfigurations.Contains(enemyConfiguration);
	}

	public bool HasEnemyConfiguration(string fileName)
	{
		// Matches on the Unity object name, which is the asset's file name.
		return _enemyConfigurations.Any((EnemyConfiguration e) => e.name == fileName);
	}

	public EnemyConfiguration GetEnemyConfiguration(string fileName)
	{
		// Returns the first match, or null when no configuration has that name.
		return _enemyConfigurations.FirstOrDefault((EnemyConfiguration e) => e.name == fileName);
	}

	public GameObject GetEnemyPrefab(EnemyConfiguration enemyConfiguration)
	{
		// Follows BaseConfiguration links until one has none and loads that configuration's
		// prefab. For example, A with base B, and B with no base, loads "enemies/prefabs/B", so
		// variants share their base's prefab.
		if (enemyConfiguration.BaseConfiguration != null)
		{
			return GetEnemyPrefab(enemyConfiguration.BaseConfiguration);
		}
		return GetEnemyPrefab(enemyConfiguration.name);
	}

	public GameObject GetEnemyPrefab(string fileName)
	{
		string text = "enemies/prefabs/" + fileName;
		// Only successful loads are cached. A missing prefab is looked up again, and the error
		// logged again, on every call, and null is returned.
		if (!_loadedEnemyPrefabs.TryGetValue(text, out var value))
		{
			value = Resources.Load<GameObject>(text);
			if (value != null)
			{
				_loadedEnemyPrefabs.Add(text, value);
			}
			else
			{
				Debug.LogError("Failed to load enemy prefab: " + text);
			}
		}
		return value;
	}

	public EnemySquad InstantiateEnemySquad(DataObjectEnemySquad squadData, LevelContentBattle battle)
	{
		GameObject obj = Object.Instantiate(enemySquadPrefab);
		Transform transform = obj.transform;
		// The squad becomes a child of the battle's level transform.
		transform.SetParent(battle.Level.transform);
		EnemySquad component = obj.GetComponent<EnemySquad>();
		component.EstablishFromDataObject(squadData);
		return component;
	}

	public Enemy InstantiateEnemy(EnemyConfiguration enemyConfiguration)
	{
		GameObject enemyPrefab = GetEnemyPrefab(enemyConfiguration);
		if (enemyPrefab == null)
		{
			Debug.LogError("[EnemyFactory] Enemy prefab " + enemyConfiguration.name + " not found", this);
			return null;
		}
		return InstantiateEnemy(enemyPrefab);
	}

	public Enemy InstantiateEnemy(DataObjectEnemy dataObject)
	{
		// Resolves the prefab from dataObject.code directly as a file name, without going through
		// a configuration's BaseConfiguration. Saved state is applied only after instantiation.
		Enemy enemy = InstantiateEnemy(dataObject.code);
		enemy.EstablishFromDataObject(dataObject);
		return enemy;
	}

	private Enemy InstantiateEnemy(string fileName)
	{
		GameObject enemyPrefab = GetEnemyPrefab(fileName);
		if (enemyPrefab == null)
		{
			Debug.LogError("[EnemyFactory] Enemy prefab " + fileName + " not found", this);
			return null;
		}
		return InstantiateEnemy(enemyPrefab);
	}

	private Enemy InstantiateEnemy(GameObject prefab)
	{
		GameObject obj = Object.Instantiate(prefab);
		Enemy component = obj.GetComponent<Enemy>();
		// Read-then-increment: the identifier assigned is the counter's value before this call.
		component.UniqueCombatantIdentifier = _uniqueIdentifierRunning;
		_uniqueIdentifierRunning++;
		return component;
	}
}
