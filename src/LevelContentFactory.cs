/*
 * At Awake, deserializes every TextAsset under "Happenings" into the public happeningOptions list.
 * Happenings are instantiated by matching a blueprint's code against the Code of the Happening
 * component on each serialized prefab. The store is cloned from its single serialized prefab.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public class LevelContentFactory : BasicManager<LevelContentFactory>
{
	/// <summary>
	/// FormerlySerializedAs keeps prefab lists saved under the old field name.
	/// </summary>
	[FormerlySerializedAs("levelHappeningPrefabs")] [SerializeField] private List<GameObject> happeningPrefabs = new List<GameObject>();

	[SerializeField]
	private GameObject _storeModularPrefab;

	public List<DataObjectLevelContentHappening> happeningOptions = new List<DataObjectLevelContentHappening>();

	public override void Awake()
	{
		base.Awake();
		DeserializeHappenings();
	} 

	protected void DeserializeHappenings()
	{
		TextAsset[] array = Resources.LoadAll<TextAsset>("Happenings");
		foreach (TextAsset textAsset in array)
		{
			DataObjectLevelContentHappening item = DataObject.DeserializeFromText(textAsset.text, typeof(DataObjectLevelContentHappening)) as DataObjectLevelContentHappening;
			// The `as` cast stores null in the list if deserialization yields another type.
			happeningOptions.Add(item);
		}
	}
	
	public Happening InstantiateHappening(LevelContentHappening blueprint)
	{
		GameObject gameObject = FindPrefab(blueprint.code);
		if ((bool)gameObject)
		{
			return Object.Instantiate(gameObject).GetComponent<Happening>();
		}
		Debug.LogError("[LevelHappeningFactory] No level event prefab found for code: " + blueprint.code, this);
		return null;
	}

	public StoreModular InstantiateStore()
	{
		return Object.Instantiate(_storeModularPrefab).GetComponent<StoreModular>();
	}

	protected GameObject FindPrefab(string code)
	{
		// Returns the first prefab whose Happening.Code equals the code, or null. Every listed
		// prefab is expected to carry a Happening component.
		return happeningPrefabs.Find((GameObject x) => x.GetComponent<Happening>().Code == code);
	}
}
