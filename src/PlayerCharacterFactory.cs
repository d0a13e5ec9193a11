/*
 * At Awake, deserializes every TextAsset under "playercharacters/data/" into playerCharacterData.
 * Player characters are cloned from prefabs loaded by name from "playercharacters/prefabs/", with
 * no cache. Single character records can also be deserialized from a given TextAsset or looked up
 * by name.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlayerCharacterFactory : BasicManager<PlayerCharacterFactory>
{
	public List<DataObjectPlayerCharacter> playerCharacterData;

	public override void Awake()
	{
		base.Awake();
		LoadPlayerCharacterDataFromResources();
	}

	private void LoadPlayerCharacterDataFromResources()
	{
		foreach (TextAsset item in Resources.LoadAll("playercharacters/data/", typeof(TextAsset)).Cast<TextAsset>().ToList())
		{
			// Each entry is cast with `as`, so text that does not yield a
			// DataObjectPlayerCharacter adds null.
			playerCharacterData.Add(DataObject.DeserializeFromText(item.text, typeof(DataObjectPlayerCharacter)) as DataObjectPlayerCharacter);
		}
	}

	public PlayerCharacter InstantiatePlayerCharacter(string fileName)
	{
		// Loads the prefab through Resources on every call, then returns the PlayerCharacter
		// component of the clone.
		return Object.Instantiate(LoadPrefabFromResources(fileName)).GetComponent<PlayerCharacter>();
	}

	private GameObject LoadPrefabFromResources(string fileName)
	{
		return Resources.Load<GameObject>("playercharacters/prefabs/" + fileName);
	}

	public DataObjectPlayerCharacter LoadPlayerCharacterDataFromFile(TextAsset textAsset)
	{
		return DataObject.DeserializeFromText(textAsset.text, typeof(DataObjectPlayerCharacter)) as DataObjectPlayerCharacter;
	}

	public DataObjectPlayerCharacter LoadPlayerCharacterDataFromFile(string fileName)
	{
		// Loads directly from Resources rather than from the preloaded list. A missing asset logs
		// an error and returns null.
		TextAsset textAsset = Resources.Load<TextAsset>("playercharacters/data/" + fileName);
		if ((bool)textAsset)
		{
			return DataObject.DeserializeFromText(textAsset.text, typeof(DataObjectPlayerCharacter)) as DataObjectPlayerCharacter;
		}
		Debug.LogError("[ModuleFactory] No module data for fileName " + fileName, this);
		return null;
	}
}
