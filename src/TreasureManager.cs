/*
 * Owns the treasure classes and fills their module drop information from JSON tables. On Start,
 * and again on each reload input, it clears every class's drop list and runs a coroutine that
 * parses all tables and then adds each table's drop entries to the class whose level matches the
 * table's id. Parsing and applying are spread over frames, with one yield per table in each pass.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;

public class TreasureManager : BasicManager<TreasureManager>
{
    [SerializeField] [FormerlySerializedAs("_treasureTables")] private List<TextAsset> _treasureDataTables = new List<TextAsset>();
    [SerializeField] private List<TreasureClass> _treasureClasses = new List<TreasureClass>();
    [SerializeField] private InputActionButton _reloadTreasureTablesInputAction;

    public List<TreasureClass> TreasureClasses => _treasureClasses;
    /// <summary>
    /// Enumerable.Max throws InvalidOperationException when the list is empty.
    /// </summary>
    public int MaxTreasureClassLevel => _treasureClasses.Max(t => t.Level);

    /// <summary>
    /// Returns null when no class has the given level; the import relies on that to skip unknown
    /// ids.
    /// </summary>
    public TreasureClass GetTreasureClass(int level)
    {
        return _treasureClasses.Find(x => x.Level == level);
    }

    public override void Awake()
    {
        base.Awake();
        _reloadTreasureTablesInputAction.Performed += OnReloadTreasureTables;

    }
    
    /// <summary>
    /// The drop lists are cleared before the import starts, so the tables alone rebuild them.
    /// </summary>
    public override void Start()
    {
        base.Start();
        ClearTreasureClasses();
        StartCoroutine(ImportTreasureClassesFromTables());
        CheckForTreasureClassValidity();
    }

    public void CheckForTreasureClassValidity()
    {
        foreach (TreasureClass treasureClass in _treasureClasses)
        {
            treasureClass.CheckForValidity();
        }
    }
    
    /// <summary>
    /// Reload follows the same clear-then-import steps as Start but skips the validity check.
    /// Pressing it again while an import is still running starts a second coroutine alongside the
    /// first.
    /// </summary>
    private void OnReloadTreasureTables(InputActionButton inputAction)
    {
        ClearTreasureClasses();
        StartCoroutine(ImportTreasureClassesFromTables());
    }

    private void ExportTreasureClassDropChances()
    {
        foreach (TreasureClass tClass in _treasureClasses)
        {
            foreach (ModuleRarity rarity in System.Enum.GetValues(typeof(ModuleRarity)).Cast<ModuleRarity>())
            {
                ExportDropChances(tClass, rarity);
            }
        }
    }
    
    /// <summary>
    /// Same CSV layout as TreasureClassExporter: one "name;percent" line per drop option, named
    /// after the class and rarity.
    /// </summary>
    private void ExportDropChances(TreasureClass treasureClass, ModuleRarity rarity, List<ModuleDropSlot> dropSlotRestrictions = null)
    {
        var dropOptions = treasureClass.GetModuleDropInformation(rarity, dropSlotRestrictions, new List<ModuleConfiguration>());
        
        var totalWeight = dropOptions.Sum(x => x.GetChanceToDrop(dropOptions, false));

        using (var file = new StreamWriter(treasureClass.name + "-" + rarity + ".csv"))
        {
            foreach (var dropOption in dropOptions)
            {
                string line = dropOption.ModuleConfiguration.name + ";" + (dropOption.GetChanceToDrop(dropOptions, false) / totalWeight * 100);
                file.WriteLine(line);
            }
        }
    }

    /// <summary>
    /// Only the drop information is emptied; the class objects and their levels stay, so
    /// GetTreasureClass still finds them afterwards.
    /// </summary>
    private void ClearTreasureClasses()
    {
        foreach (TreasureClass treasureClass in _treasureClasses)
        {
            treasureClass.ModuleDropInformation.Clear();
        }
    }

    /// <summary>
    /// All tables are parsed before any class is touched, so one table's data is never applied
    /// while others are still being read.
    /// </summary>
    private IEnumerator ImportTreasureClassesFromTables()
    {
        List<DataObjectTreasureClass> treasureClassData = new List<DataObjectTreasureClass>();

        foreach (TextAsset table in _treasureDataTables)
        {
            DataObjectTreasureClass data = JsonUtility.FromJson<DataObjectTreasureClass>(table.text);
            treasureClassData.Add(data);
            
            yield return null;
        }

        // A table id is matched against class Level. Several tables with the same id all add to
        // one class; an unmatched id is logged and skipped.
        foreach (DataObjectTreasureClass data in treasureClassData)
        {
            var tClass = GetTreasureClass(data.id);
        
            if (tClass == null)
            {
                Debug.LogError("TreasureManager has no treasure class with id " + data.id);
                continue;
            }

            foreach (var dropData in data.moduleDropData)
            {
                tClass.AddModuleDropInformation(dropData);
            }
        
            
            yield return null;
        }
    }

    public override void OnDestroy()
    {
        _reloadTreasureTablesInputAction.Performed -= OnReloadTreasureTables;
    }
}
