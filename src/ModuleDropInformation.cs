/*
 * Describes one module that a treasure class can drop, with its rarity, module data and base
 * chance, and works out its effective drop chance when drop groups apply.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class ModuleDropInformation
{
    /// <summary>
    /// Looked up by file name on every access, so moduleData must be set before this is read.
    /// </summary>
    public ModuleConfiguration ModuleConfiguration => BasicManager<ModuleFactory>.instance.GetModuleConfiguration(moduleData.fileName);
    
    public TreasureClass TreasureClass;
    public ModuleRarity Rarity;
    public DataObjectModule moduleData;

    [SerializeField]
    private float _chanceToDrop = 1f;
    [SerializeField]
    private ModuleDropGroup _dropGroup => ModuleConfiguration.DropGroup;

    public ModuleDropInformation(ModuleDropData moduleDropData, TreasureClass treasureClass)
    {
        this.TreasureClass = treasureClass;
        this.Rarity = moduleDropData.rarity;
        this.moduleData = moduleDropData.moduleData;
        this._chanceToDrop = moduleDropData.chance;
    }

    public float GetChanceToDrop(IEnumerable<ModuleDropInformation> allDropOptions, bool ignoreDropGroups = false)
    {
        if (!this._dropGroup || ignoreDropGroups)
        {
            return this._chanceToDrop;
        }
        else
        {
            // Grouped modules split their group's slot chance among all options that have any drop
            // group. Base 1, group chance 0.6 and 3 grouped options give 1 × 0.6 / 3 = 0.2.
            return this._chanceToDrop * this._dropGroup.ChanceToDropInSlot / allDropOptions.Count(x => x._dropGroup);
        }
    }
}
