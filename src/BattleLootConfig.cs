using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

/// <summary>
/// This class contains the configuration of the battle in regards to its reward.
/// </summary>
[System.Serializable]
public class BattleLootConfig : MonoBehaviour, ISerializable
{
    #region Protected member variables
    [SerializeField] private LevelContentBattle _battle;
    [SerializeField] private List<DataObjectLootSelection> _lootData = new List<DataObjectLootSelection>();
    #endregion

    #region Public member variables
    
    
    // Check whether this battle should generate and give out loot at all, even if player has inventory slots remaining
    public bool hasNoLoot = false;
    
    /// <summary>
    /// Maximum amount of Module loot that can be generated. Starts at two and grows by one for each unlocked camp structure that grants an extra loot drop.
    /// Note that if there are not enough eligible Modules, this value might not be reached.
    /// </summary>
    private int NumberOfLootModulesToGenerate
    {
        get
        {
            // Base of two, plus one per unlocked extra-drop camp structure, so the result is 2, 3
            // or 4.
            int numberOfLootModules = 2;

            // A null structure field is skipped by the Unity truthiness check, so an unassigned
            // slot adds nothing.
            if (_campStructureForExtraLootDrop1 && BasicManager<ProgressionManager>.instance.GetUnlockController(_campStructureForExtraLootDrop1).UnlockStatus == UnlockStatus.unlocked)
            {
                numberOfLootModules += 1;
            }
            if (_campStructureForExtraLootDrop2 && BasicManager<ProgressionManager>.instance.GetUnlockController(_campStructureForExtraLootDrop2).UnlockStatus == UnlockStatus.unlocked)
            {
                numberOfLootModules += 1;
            }
            
            return numberOfLootModules;
        }
    }
    [CanBeNull] [SerializeField] private CampStructureConfiguration _campStructureForExtraLootDrop1;
    [CanBeNull] [SerializeField] private CampStructureConfiguration _campStructureForExtraLootDrop2;

    public LootSelection LootSelection;

    #endregion

    #region Public properties

    private Chapter Chapter => _battle.Chapter;

    #endregion

    #region Public methods

    /// <summary>
    /// Instantiates LootCreation operations and performs LootSelectionOperation.
    /// </summary>
    public IEnumerator GenerateInstantiateAndSequenceLootSelection(LootGrade grade)
    {
        // Only these boss battles end without loot; any other boss battle falls through and still
        // generates loot.
        if (_battle.isBossBattle) // we don't give out loot after boss battle in this case
        {
            // unnecessary to have this case in production but necessary in debug

            if (BasicManager<ScopeManager>.instance.RunScope == RunScope.TwoChapters && Chapter.Act.ID == 0 && Chapter.ID == 2)
            {
                yield break;
            }
            // The three-chapter boss in act 0 gives no loot only while there is a current cycle
            // whose ID is below 8; with no cycle it still gives loot.
            if (BasicManager<ScopeManager>.instance.RunScope == RunScope.ThreeChapters && Chapter.Act.ID == 0 && Chapter.ID == 3 && BasicManager<ProgressionManager>.instance.CurrentCycle != null &&
                BasicManager<ProgressionManager>.instance.CurrentCycle.ID < 8)
            {
                yield break;
            }
            if (BasicManager<ScopeManager>.instance.RunScope == RunScope.ThreeChapters && Chapter.Act.ID == 1 && Chapter.ID == 4)
            {
                yield break;
            }
        }

        // At most one stored selection per grade is looked up; the first match wins if duplicates
        // exist.
        DataObjectLootSelection lootData = _lootData.Find((x) => x.grade == grade );
        
        if (lootData == null) 
        {
        // We'll generate loot data when preparing loot selection
            lootData = GenerateLootData(grade);
            // Kept in the list so it is written by ToDataObject and reused on reload instead of
            // rerolled.
            _lootData.Add(lootData);
        }
        // Replace previously generated loot data with new one if it doesn't have the correct amount of Loot Modules, but only if the Tutorial is not active.
        // The tutorial battle has special loot which can never change as it also contains Narration after receiving loot.
        else if (lootData != null && !BasicManager<TutorialManager>.IsInstanceValid &&
                 lootData.ModuleData.Count != NumberOfLootModulesToGenerate)
        {
            // Regenerated when unlocks changed the module count since it was stored, e.g. stored 2
            // but a structure now gives 3.
            _lootData.Remove(lootData);
            lootData = GenerateLootData(grade);
            _lootData.Add(lootData);
        }
            
        // save battle so we don't generate new loot data in case a character dies before getting an item
        BasicManager<SavegameManager>.instance.SaveRun();

        // Always non-null here unless GenerateLootData returned null.
        if (lootData != null)
        {
            LootSelection = BasicManager<LootFactory>.instance.InstantiateLootSelection(lootData, _battle.battleSequence, new System.Tuple<ScreenModeLeft, ScreenModeRight>(ScreenModeLeft.modular, ScreenModeRight.levelSelection));

            // The coroutine waits until the whole loot sequence has resolved before finishing.
            yield return StartCoroutine(LootSelection.LootSequence.Resolve());
        }
    }

    /// <summary>
    /// We may call this twice in case the outer loot hardcoded in the BattleLootConfig has not the right Module count for the player unlock status.
    /// </summary>
    /// <param name="grade"></param>
    /// <returns></returns>
    private DataObjectLootSelection GenerateLootData(LootGrade grade)
    {
        // The module count is read at generation time, so later unlocks are caught by the count
        // check above.
        LootGenerationOperation lootGenerator = new LootGenerationOperation(Chapter.ID, grade, NumberOfLootModulesToGenerate);
            
        lootGenerator.Perform();

        return lootGenerator.LootData;
        
    }
    #endregion

	#region Interface ISerializable
		// public is needed
		/// <summary>
		/// Construct (recreation) of object out of DataObject
		/// </summary>
		public void EstablishFromDataObject(DataObject dataObject)
		{
			// A direct cast throws on a wrong type instead of giving null; only a null argument
			// reaches the check below.
			var dataObjectBattleLootConfig = (DataObjectBattleLootConfig)dataObject;

			if (dataObjectBattleLootConfig == null)
			{
				// We cannot handle nulls, return instantly
				return;
			}

            hasNoLoot = dataObjectBattleLootConfig.hasNoLoot;
            
			// Entries are appended, not replacing existing ones, so calling this on a config that
			// already holds loot data can keep two entries for one grade.
			foreach (var data in dataObjectBattleLootConfig.lootData)
			{
				_lootData.Add(data);
			}
		}

		/// <summary>
		/// Deconstruct (convert) to DataObject.
		/// </summary>
		public DataObject ToDataObject(DataObject dataObject)
		{
			// The caller must pass a DataObjectBattleLootConfig whose lootData list is already
			// created, or the writes below throw.
			var dataObjectBattleLootConfig = dataObject as DataObjectBattleLootConfig;

			// save hasNoLoot
			dataObjectBattleLootConfig.hasNoLoot = hasNoLoot;
			
			// save loot data
			foreach (var data in _lootData)
			{
				dataObjectBattleLootConfig.lootData.Add(data);
			}

			return dataObject;
		}
		#endregion
}
