/*
 * On the reload input, writes the drop chances of one configured treasure class and rarity to a
 * CSV file, applying the configured drop slot restrictions. Each line holds a module configuration
 * name and its share of the total weight, as a percentage.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class TreasureClassExporter : BasicManager<TreasureManager>
{
    [SerializeField] private TreasureManager _treasureManager;
    [SerializeField] private InputActionButton _reloadTreasureTablesInputAction;

    [Header("Export Targets")]
    [SerializeField] private TreasureClass _treasureClassToExport;
    [SerializeField] private ModuleRarity _rarityToExport;
    [SerializeField] private List<ModuleDropSlot> _dropSlotRestrictionsToExport = new();
    
    public override void Awake()
    {
        base.Awake();
        _reloadTreasureTablesInputAction.Performed += OnReloadTreasureTables;
    }

    private void OnReloadTreasureTables(InputActionButton inputAction)
    {
        // Export is skipped while the component is inactive or disabled, even though the input
        // subscription stays in place.
        if (isActiveAndEnabled) ExportDropChances();
    }
    
    private void ExportDropChances()
    {
        var dropOptions = _treasureClassToExport.GetModuleDropInformation(_rarityToExport, _dropSlotRestrictionsToExport, new List<ModuleConfiguration>());
        
        // Every option's chance is summed first so each line can be written as a share of the
        // whole. Chances of 1 and 3 give totals of 4, then 25 and 75. The file is named
        // "<class>-<rarity>.csv", relative to the process working directory.
        var totalWeight = dropOptions.Sum(x => x.GetChanceToDrop(dropOptions, false));

        using (var file = new StreamWriter(_treasureClassToExport.name + "-" + _rarityToExport + ".csv"))
        {
            foreach (var dropOption in dropOptions)
            {
                string line = dropOption.ModuleConfiguration.name + ";" + (dropOption.GetChanceToDrop(dropOptions, false) / totalWeight * 100);
                file.WriteLine(line);
            }
        }
    }

    public override void OnDestroy()
    {
        _reloadTreasureTablesInputAction.Performed -= OnReloadTreasureTables;
    }
}
