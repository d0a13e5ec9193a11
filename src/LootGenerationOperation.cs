/*
 * Builds a loot selection of modules for one treasure class and grade. Perform picks a strategy by
 * grade, and each strategy calls PickAndAddModule once per module. That call runs a
 * ModuleDropOperation against the treasure class ID plus LootData's bonus, then stores the chosen
 * module in LootData. Each chosen module's configuration is added to a list that every later drop
 * in this operation receives as its forbidden set. Gold, silver and bronze give up to three
 * modules in distinct drop slots plus an optional fourth; special gives rare modules with no slot
 * limits.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class LootGenerationOperation : BasicOperation
{
    /// <summary>
    /// Result container created in the constructor from grade and treasure class. Every picked
    /// module is appended to its ModuleData, and the gold path sets its TreasureClassIDBonus.
    /// </summary>
    [field: SerializeField] public DataObjectLootSelection LootData { get; private set; }
    [SerializeField] private int _treasureClassID;
    [SerializeField] LootGrade grade;
    [SerializeField] private int _numberOfModulesToCreate;
    /// <summary>
    /// Grows with each picked module's configuration and is passed as the list itself, not a copy,
    /// to each ModuleDropOperation as its forbidden set. A drop that clears its forbidden list as a
    /// fallback empties this list too.
    /// </summary>
    [SerializeField] private List<ModuleConfiguration> _prohibitedModuleConfigurations = new();

    public LootGenerationOperation(int treasureClassID, LootGrade grade, int _numberOfModulesToCreate)
    {
        _treasureClassID = treasureClassID;
        this.grade = grade;
        this._numberOfModulesToCreate = _numberOfModulesToCreate;
        LootData = new DataObjectLootSelection(grade, treasureClassID);
    }

    /// <summary>
    /// The special grade yields rare modules with drop groups ignored; any grade not matched here,
    /// including none, is treated as bronze.
    /// </summary>
    public override void Perform()
    {
        LogLine("Performing loot generation operation for treasure class " + _treasureClassID + " and grade " + grade.ToString(), LogType.status);
        if (grade == LootGrade.special)
        {
            GenerateLootDataSpecial();
        }
        else if (grade == LootGrade.gold)
        {
            GenerateLootDataGold();
        }
        else if (grade == LootGrade.silver)
        {
            GenerateLootDataSilver();
        }
        else
        {
            GenerateLootDataBronze();
        }
    }

    protected void GenerateLootDataSpecial()
    {
        // One rare pick per requested module, with an empty slot list and drop groups ignored. No
        // treasure class bonus is set on this path.
        for (int i = 0; i < _numberOfModulesToCreate; i++)
        {
            PickAndAddModule(ModuleRarity.rare, new List<ModuleDropSlot>(), true);
        }
    }

    protected void GenerateLootDataGold()
    {
        // Set before any pick, because PickModuleData adds this bonus to the treasure class ID on
        // every drop. For example, treasure class 2 draws from class 3.
        LootData.TreasureClassIDBonus = 1;

        List<ModuleDropSlot> availableDropSlots = new()
        {
            ModuleDropSlot.source,
            ModuleDropSlot.passthrough,
            ModuleDropSlot.output
        };
        // Each pass removes the slot it used, so up to three picks land in three different slots.
        // With a count of 2, two of the three slots are filled at random and one is left out.
        for (int i = 0; i < Mathf.Min(_numberOfModulesToCreate, 3); i++)
        {
            ModuleDropSlot randomDropSlot = availableDropSlots.RandomElement();
            PickAndAddModule(ModuleRarity.uncommon, new List<ModuleDropSlot>() { randomDropSlot });
            availableDropSlots.Remove(randomDropSlot);
        }
        // Only a count of exactly 4 adds a fourth pick, with no slot restriction.
        if (_numberOfModulesToCreate == 4)
        {
            PickAndAddModule(ModuleRarity.uncommon, new List<ModuleDropSlot>());
        }
    }

    protected void GenerateLootDataSilver()
    {
        List<ModuleDropSlot> availableDropSlots = new()
        {
            ModuleDropSlot.source,
            ModuleDropSlot.passthrough,
            ModuleDropSlot.output
        };
        // Same slot scheme as gold, but at the base treasure class because no bonus is set.
        for (int i = 0; i < Mathf.Min(_numberOfModulesToCreate, 3); i++)
        {
            ModuleDropSlot randomDropSlot = availableDropSlots.RandomElement();
            PickAndAddModule(ModuleRarity.uncommon, new List<ModuleDropSlot>() { randomDropSlot });
            availableDropSlots.Remove(randomDropSlot);
        }
        if (_numberOfModulesToCreate == 4)
        {
            PickAndAddModule(ModuleRarity.uncommon, new List<ModuleDropSlot>());
        }
    }

    protected void GenerateLootDataBronze()
    {
        List<ModuleDropSlot> availableDropSlots = new()
        {
            ModuleDropSlot.source,
            ModuleDropSlot.passthrough,
            ModuleDropSlot.output
        };
        // Same scheme with common rarity; this is reached for every grade the earlier branches in
        // Perform don't match.
        for (int i = 0; i < Mathf.Min(_numberOfModulesToCreate, 3); i++)
        {
            ModuleDropSlot randomDropSlot = availableDropSlots.RandomElement();
            PickAndAddModule(ModuleRarity.common, new List<ModuleDropSlot>() { randomDropSlot });
            availableDropSlots.Remove(randomDropSlot);
        }
        if (_numberOfModulesToCreate == 4)
        {
            PickAndAddModule(ModuleRarity.common, new List<ModuleDropSlot>());
        }
    }

    private void PickAndAddModule(ModuleRarity rarity, List<ModuleDropSlot> groupRestrictions, bool ignoreDropGroups = false)
    {
        DataObjectModule pickedModuleData = PickModuleData(rarity, groupRestrictions, ignoreDropGroups);

        // A failed pick returns null and is skipped, so no null reaches ModuleData.
        if (pickedModuleData == null)
        {
            return;
        }
        // The configuration is recorded before the module is stored, so the next drop in this
        // operation already forbids it.
        if (pickedModuleData.fileName != null)
        {
            _prohibitedModuleConfigurations.Add(ModuleFactory.instance.GetModuleConfiguration(pickedModuleData.fileName));
        }

        LootData.ModuleData.Add(pickedModuleData);
        LogLine("Added module option " + pickedModuleData.fileName, LogType.status);
    }

    private DataObjectModule PickModuleData(ModuleRarity rarity, List<ModuleDropSlot> slotRestrictions, bool ignoreDropGroups = false)
    {
        LogLine("Performing drop operation for treasure class " + _treasureClassID + LootData.TreasureClassIDBonus + " and rarity " + rarity.ToString(), LogType.status);

        // The drop gets the new slot list and the shared prohibited list. While it relaxes its
        // search, it may clear either of them.
        ModuleDropOperation drop = new ModuleDropOperation(TreasureManager.instance.GetTreasureClass(_treasureClassID + LootData.TreasureClassIDBonus), rarity, slotRestrictions, _prohibitedModuleConfigurations, ignoreDropGroups);
        drop.Perform();

        // SelectedModuleData stays null when the drop gave up or when none of its weighted
        // attempts landed. The lines below then report the rarity, class, bonus and slots tried.
        if (drop.SelectedModuleData != null)
        {
            return drop.SelectedModuleData;
        }

        string typeString = "";
        if (slotRestrictions != null)
        {
            foreach (ModuleDropSlot s in slotRestrictions)
            {
                typeString += s.ToString() + " ";
            }
        }

        LogLine("No module found for " + rarity.ToString() + " " + _treasureClassID + " " + LootData.TreasureClassIDBonus + " " + typeString, LogType.status);
        Debug.LogWarning("No module found for " + rarity.ToString() + " " + _treasureClassID + " " + LootData.TreasureClassIDBonus + " " + typeString);
        return null;
    }
}
