/*
 * Clones the loot-selection prefab and wires it to the given loot data and level sequence. Null
 * loot data is rejected with a logged error.
 */
using UnityEngine;

public class LootFactory : BasicManager<LootFactory>
{
	[SerializeField]
	private GameObject lootSelectionPrefab;
	
	public LootSelection currentLootSelection;

	public LootSelection InstantiateLootSelection(DataObjectLootSelection lootData, LevelSequence levelSequence, 
		System.Tuple<ScreenModeLeft, ScreenModeRight> screenModeToReturnTo)
	{
		if (lootData == null)
		{
			Debug.LogError("[LootFactory] No loot data", this);
			return null;
		}
		
		GameObject gameObject = Object.Instantiate(lootSelectionPrefab);
		LootSelection component = gameObject.GetComponent<LootSelection>();
		component.LootData = lootData;
		component.LevelSequence = levelSequence;
		// The level sequence gets a fresh SequenceTree built from itself each time a selection is
		// created.
		component.LevelSequence.SequenceTree = new SequenceTree(levelSequence);
		return component;
	}
}
