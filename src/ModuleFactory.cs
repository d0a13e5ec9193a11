/*
 * At Awake, reads module data text assets from "modules/data" into a dictionary keyed by asset
 * name, then loads ModuleConfiguration assets from "modules/configurations". Creation funnels from
 * TextAsset to DataObjectModule to file name to configuration to prefab, with prefabs cached by
 * resource path. The data path applies the saved state and raises moduleCreated. The flag
 * overloads also call OnGeneration and can hand the module to the current run's player squad. A
 * null result at any step is logged and passed back up as null.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class ModuleFactory : BasicManager<ModuleFactory>
{
	private readonly List<ModuleConfiguration> _moduleConfigurations = new List<ModuleConfiguration>();
	
	/// <summary>
	/// Keyed by TextAsset name. Values are never handed out directly; GrabDataFromPreloaded returns
	/// a copy.
	/// </summary>
	private readonly Dictionary<string, DataObjectModule> _moduleData = new Dictionary<string, DataObjectModule>();

	private readonly Dictionary<string, GameObject> _loadedModulePrefabs = new Dictionary<string, GameObject>();
	
	/// <summary>
	/// Raised by the DataObjectModule overload, after the data has been applied.
	/// </summary>
	public UnityEvent<Module> moduleCreated = new UnityEvent<Module>();

	public override void Awake()
	{
		base.Awake();
		ImportModuleData();
		ImportModuleConfigurations();
	}

	public override void OnDestroy()
	{
		_loadedModulePrefabs.Clear();
		Resources.UnloadUnusedAssets();
		base.OnDestroy();
	}

	private void ImportModuleData()
	{
		Object[] textAssets = Resources.LoadAll<TextAsset>("modules/data");
		foreach (Object textAsset in textAssets)
		{
			TextAsset textAsset2 = textAsset as TextAsset;
			DataObjectModule value = DataObject.DeserializeFromText(textAsset2.text, typeof(DataObjectModule)) as DataObjectModule;
			// Dictionary.Add throws if two text assets in the folder share a name.
			_moduleData.Add(textAsset.name, value);
		}
	}
	
	private void ImportModuleConfigurations()
	{
		ModuleConfiguration[] array = Resources.LoadAll<ModuleConfiguration>("modules/configurations");
		foreach (var configuration in array)
		{
			_moduleConfigurations.Add(configuration);
		}
	}

	public Module InstantiateModule(ModuleConfiguration moduleConfiguration, bool autoPlacementToPlayerSquad = true, bool playSoundWhenGivingToPlayerSquad = true)
	{
		// This resolves to the single-argument configuration overload, so this path neither
		// applies data nor raises moduleCreated.
		Module module = InstantiateModule(moduleConfiguration);
		if (!module)
		{
			Debug.LogError("[ModuleFactory] Error instantiating module configuration " + moduleConfiguration.name, this);
			return null;
		}
		module.OnGeneration();
		if (autoPlacementToPlayerSquad)
		{
			// The third argument to Receive is always true here; the sound flag is passed through
			// from the caller.
			RunManager.instance.currentRun.playerSquad.Receive(module, playSoundWhenGivingToPlayerSquad, true);
		}
		return module;
	}

	public Module InstantiateModule(TextAsset textAsset, bool autoPlacementToPlayerSquad = true, bool playSoundWhenGivingToPlayerSquad = true)
	{
		DataObjectModule moduleData = DataObject.DeserializeFromText(textAsset.text, typeof(DataObjectModule)) as DataObjectModule;
		// Deserializes on each call rather than using the preloaded dictionary.
		return InstantiateModule(moduleData, autoPlacementToPlayerSquad, playSoundWhenGivingToPlayerSquad);
	}

	public Module InstantiateModule(DataObjectModule moduleData, bool autoPlacementToPlayerSquad = true, bool playSoundWhenGivingToPlayerSquad = true)
	{
		Module module = InstantiateModule(moduleData);
		if (!module)
		{
			Debug.LogError("[ModuleFactory] Error instantiating module fileName " + moduleData.fileName, this);
			return null;
		}
		module.OnGeneration();
		if (autoPlacementToPlayerSquad)
		{
			RunManager.instance.currentRun.playerSquad.Receive(module, playSoundWhenGivingToPlayerSquad, true);
		}
		return module;
	}

	public Module InstantiateModule(DataObjectModule moduleData)
	{
		if (moduleData == null)
		{
			Debug.LogError("[ModuleFactory] InstantiateModule: ModuleData is null", this);
			return null;
		}
		// The data's fileName selects the configuration, and through it the prefab. The data's
		// other fields are applied only after instantiation.
		Module module = InstantiateModule(moduleData.fileName);
		if (!module)
		{
			Debug.LogError("[ModuleFactory] Error instantiating module " + moduleData.fileName, this);
			return null;
		}
		module.EstablishFromDataObject(moduleData);
		moduleCreated.Invoke(module);
		return module;
	}

	public Module InstantiateModule(string moduleCode)
	{
		GameObject modulePrefab = GetModulePrefab(moduleCode);
		if (!modulePrefab)
		{
			Debug.LogError("[ModuleFactory] Error getting module prefab " + moduleCode, this);
			return null;
		}
		// The prefab is already a GameObject, so .gameObject returns it unchanged.
		return Object.Instantiate(modulePrefab.gameObject).GetComponent<Module>();
	}

	public Module InstantiateModule(ModuleConfiguration moduleConfig)
	{
		GameObject modulePrefab = GetModulePrefab(moduleConfig);
		if (!modulePrefab)
		{
			Debug.LogError("[ModuleFactory] Error getting module prefab " + moduleConfig.name, this);
			return null;
		}
		return Object.Instantiate(modulePrefab.gameObject).GetComponent<Module>();
	}

	public DataObjectModule GetModuleData(string fileName)
	{
		return GrabDataFromPreloaded(fileName);
	}

	protected DataObjectModule GrabDataFromPreloaded(string fileName)
	{
		DataObjectModule result = null;
		if (_moduleData.TryGetValue(fileName, out var value))
		{
			// Returns ObjectCopier.CloneJson of the stored entry, not the stored object. An
			// unknown name logs an error and returns null.
			result = ObjectCopier.CloneJson(value);
		}
		else
		{
			Debug.LogError("[ModuleFactory] No preloaded module data for fileName " + fileName, this);
		}
		return result;
	}

	public GameObject GetModulePrefab(string fileName)
	{
		// A name with no loaded configuration stops here, before any prefab load is tried.
		ModuleConfiguration moduleConfiguration = GetModuleConfiguration(fileName);
		if (!moduleConfiguration)
		{
			Debug.LogError("[ModuleFactory] No module configuration for fileName " + fileName, this);
			return null;
		}
		return GetModulePrefab(moduleConfiguration);
	}
	
	private GameObject GetModulePrefab(ModuleConfiguration moduleConfig)
	{
		return LoadModulePrefabFromResources(moduleConfig);
	}
	
	private GameObject LoadModulePrefabFromResources(ModuleConfiguration moduleConfig)
	{
		string text = "modules/prefabs/" + moduleConfig.name;
		// Failed loads are not cached, so a missing prefab is retried, and logged, on every
		// request.
		if (!_loadedModulePrefabs.TryGetValue(text, out var value))
		{
			value = Resources.Load<GameObject>(text);
			if (value != null)
			{
				_loadedModulePrefabs.Add(text, value);
			}
			else
			{
				Debug.LogError("Failed to load module prefab: " + text);
			}
		}
		return value;
	}

	public bool HasModuleConfiguration(string fileName)
	{
		return _moduleConfigurations.Any((ModuleConfiguration m) => m.name == fileName);
	}

	public ModuleConfiguration GetModuleConfiguration(string fileName)
	{
		return _moduleConfigurations.FirstOrDefault((ModuleConfiguration m) => m.name == fileName);
	}

	public bool HasModule(string fileName)
	{
		return _moduleConfigurations.Any((ModuleConfiguration m) => m.name == fileName);
	}
}
