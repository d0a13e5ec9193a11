/*
 * Asset that lists the modules a treasure class can drop. It has helpers to add entries, log
 * incomplete ones, filter candidates for a drop, and compare its Level with the maximum from
 * TreasureManager. Entries added through AddModuleDropInformation get this asset as their
 * TreasureClass.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;

[CreateAssetMenu(fileName = "TreasureClass", menuName = "BrataVia/Loot/Treasure Class")]
public class TreasureClass : ScriptableObject
{
    [FormerlySerializedAs("level")] public int Level;

    public List<ModuleDropInformation> ModuleDropInformation = new List<ModuleDropInformation>();

    public void AddModuleDropInformation(ModuleDropData moduleDropData)
    {
        ModuleDropInformation moduleDropInformation = new ModuleDropInformation(moduleDropData, this);
        ModuleDropInformation.Add(moduleDropInformation);
    }


    public void CheckForValidity()
    {
        foreach (ModuleDropInformation info in ModuleDropInformation)
        {
            // Entries without data are reported and skipped, so the file name check below runs
            // only for entries that have data.
            if (info.moduleData == null)
            {
                Debug.LogError("ModuleDropInformation in TreasureClass " + this.name + " has no moduleData");
                continue;
            }
            if (info.moduleData.fileName == null)
            {
                Debug.LogError("ModuleDropInformation in TreasureClass " + this.name + " has no moduleData.fileName");
            }
        }
    }

    public List<ModuleDropInformation> GetModuleDropInformation(ModuleRarity rarity,
        List<ModuleDropSlot> dropSlotRestrictions, List<ModuleConfiguration> forbiddenModuleConfigurations)
    {
        // An entry qualifies when it has data with a non-empty file name, matches the rarity, is
        // not forbidden by configuration name, and has a configuration that can be dropped. When
        // slot restrictions are given, it must also share at least one drop slot with them; an
        // empty restriction list allows any slot.
        return this.ModuleDropInformation.Where(x =>
            x != null &&
            x.Rarity == rarity &&
            x.moduleData != null && !string.IsNullOrEmpty(x.moduleData.fileName) &&
            !forbiddenModuleConfigurations.Any(y => y.name == x.moduleData.fileName) &&
            BasicManager<ModuleFactory>.instance.GetModuleConfiguration(x.moduleData.fileName)
                .CanBeDropped &&
            (dropSlotRestrictions.Count == 0
             || BasicManager<ModuleFactory>.instance
                 .GetModuleConfiguration(x.moduleData.fileName).DropSlots.Intersect(dropSlotRestrictions).Count() >
             0) //checks for drop slot restrictions
        ).ToList();
    }

    public bool IsMaxTreasureClass()
    {
        // This uses equality while IsNotMaxTreasureClass uses less-than, so a level above the
        // maximum counts as neither.
        return Level == BasicManager<TreasureManager>.instance.MaxTreasureClassLevel;
    }

    public bool IsNotMaxTreasureClass()
    {
        return Level < BasicManager<TreasureManager>.instance.MaxTreasureClassLevel;
    }
}
