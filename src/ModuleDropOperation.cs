/*
 * Picks one module by weighted chance from a treasure class, filtered by rarity, drop slots and
 * forbidden configurations. Perform fetches the candidates, and while there are fewer than three
 * it relaxes one filter per pass, re-fetching each time. It then draws from the weighted
 * candidates and stamps the pick's trading data. Callers read SelectedModuleData after Perform; it
 * stays null when no module was chosen. The slot and forbidden lists are the caller's own objects,
 * so clearing them here changes the caller's state.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

[System.Serializable]
public class ModuleDropOperation : BasicOperation
{
    [SerializeField] ContentScope _scope;
    [SerializeField] TreasureClass _treasureClass;
    [SerializeField] ModuleRarity _rarity;
    [SerializeField] bool _ignoreDropGroups;

    [Header("Drop Options")]
    [SerializeField] protected IEnumerable<ModuleDropInformation> _dropOptions;
    [SerializeField] private List<ModuleDropSlot> _dropSlotRestrictions = new List<ModuleDropSlot>();
    [SerializeField] private List<ModuleConfiguration> _forbiddenModuleConfigurations = new();

    public DataObjectModule SelectedModuleData;

    public ModuleDropOperation(TreasureClass treasureClass, ModuleRarity rarity, List<ModuleDropSlot> dropSlotRestrictions, List<ModuleConfiguration> forbiddenModuleConfigurations = null, bool ignoreDropGroups = false)
    {
        _scope = ScopeManager.instance.ContentScope;
        _treasureClass = treasureClass;
        // The caller's list is kept by reference, not copied; only a null forbidden list is
        // replaced by a fresh one.
        _dropSlotRestrictions = dropSlotRestrictions;
        _rarity = rarity;
        _ignoreDropGroups = ignoreDropGroups;
        if (forbiddenModuleConfigurations != null)
        {
            _forbiddenModuleConfigurations = forbiddenModuleConfigurations;
        }
        else
        {
            _forbiddenModuleConfigurations = new List<ModuleConfiguration>();
        }
    }

    public static List<ModuleDropSlot> ListWithRandomModuleDropSlot(float chanceSource, float chancePassthrough, float chanceOutput)
    {
        return new List<ModuleDropSlot>() { RandomModuleDropSlot(chanceSource, chancePassthrough, chanceOutput) };
    }

    /// <summary>
    /// Uses cumulative thresholds on one random value. With 0.33 for each slot, 0.2 gives source,
    /// 0.5 gives passthrough, and 0.7 gives output, because output takes whatever lies above the
    /// first two sums.
    /// </summary>
    public static ModuleDropSlot RandomModuleDropSlot(float chanceSource, float chancePassthrough, float chanceOutput)
    {
        float random = UnityEngine.Random.value;
        if (random < chanceSource)
            return ModuleDropSlot.source;
        else if (random < chanceSource + chancePassthrough)
            return ModuleDropSlot.passthrough;
        else
            return ModuleDropSlot.output;
    }

    /// <summary>
    /// Rare wins above chanceRare and uncommon above chanceUncommon. With 0.9 and 0.6, a value of
    /// 0.95 gives rare, 0.7 gives uncommon, and 0.3 gives common.
    /// </summary>
    public static ModuleRarity RandomModuleRarity(float chanceRare, float chanceUncommon)
    {
        float random = UnityEngine.Random.value;
        if (random > chanceRare)
            return ModuleRarity.rare;
        else if (random > chanceUncommon)
            return ModuleRarity.uncommon;
        else
            return ModuleRarity.common;
    }

    protected IEnumerable<ModuleDropInformation> GetDropOptions()
    {
        if (!_treasureClass)
        {
            Debug.LogError("[ModuleDropOperation] Treasure class not found");

            return null;
        }
            return _treasureClass.GetModuleDropInformation(_rarity, _dropSlotRestrictions, _forbiddenModuleConfigurations);
    }

    public override void Perform()
    {
        _dropOptions = GetDropOptions();
        // Fewer than three candidates triggers relaxation, one step per pass, in this order: drop
        // slot restrictions, then forbidden configurations, then lower rarity at a higher treasure
        // class.
        while (_dropOptions.Count() < 3)
        {
            string typeString = "";
            if (_dropSlotRestrictions != null)
            {
                foreach (ModuleDropSlot s in _dropSlotRestrictions)
                {
                    typeString += s.ToString() + " ";
                }
            }

            LogLine("No drop options found for module drop operation " + _treasureClass + ", rarity " + _rarity.ToString() + " and type " + typeString, LogType.unclean);
            Debug.LogWarning("[ModuleDropOperation] No drop options found for module drop operation " + _treasureClass + ", rarity " + _rarity.ToString() + " and type " + typeString);

            if (_dropSlotRestrictions.Count > 0)
            {
                // Clear empties the caller's list as well, since the constructor kept the
                // reference.
                _dropSlotRestrictions.Clear();
                LogLine("Unset module drop group restrictions", LogType.unclean);
                Debug.LogWarning("[ModuleDropOperation] Unset module drop group restrictions");
                _dropOptions = GetDropOptions();
            }
            else if (_forbiddenModuleConfigurations.Count > 0)
            {
                // This also empties the caller's prohibited or already-dropped list, so that
                // caller's later drops no longer exclude earlier picks.
                _forbiddenModuleConfigurations.Clear();
                LogLine("Unset module fileName restrictions", LogType.unclean);
                Debug.LogWarning("[ModuleDropOperation] Unset module fileName restrictions");
                _dropOptions = GetDropOptions();
            }
            else if (_rarity > ModuleRarity.common && _treasureClass.IsNotMaxTreasureClass())
            {
                // Steps the enum one value down and the class one level up; for example, rare at
                // level 2 becomes uncommon at level 3. Later passes repeat this until the rarity
                // is common or the class is the top one.
                _rarity = _rarity - 1;
                _treasureClass = TreasureManager.instance.GetTreasureClass(_treasureClass.Level + 1);
                LogLine("Rarity reduced to " + _rarity.ToString() + " and treasure class raised to " + _treasureClass, LogType.error);
                Debug.LogWarning("[ModuleDropOperation] Rarity reduced to " + _rarity.ToString() + " and treasure class raised to " + _treasureClass);
                _dropOptions = GetDropOptions();
            }
            else
            {
                typeString = "";
                if (_dropSlotRestrictions != null)
                {
                    foreach (ModuleDropSlot s in _dropSlotRestrictions)
                    {
                        typeString += s.ToString() + " ";
                    }
                }

                LogLine("No drop options found for module drop operation " + _treasureClass + ", rarity " + _rarity.ToString() + " and type " + typeString, LogType.error);
                Debug.LogError("[ModuleDropOperation] Absolutely no drop options found for module drop operation" + _treasureClass + ", rarity " + _rarity.ToString() + " and type restriction " + typeString);

                // Returns with SelectedModuleData left null, which callers treat as no result.
                return;
            }
        }

        // Weighted draw: with chances 2, 1 and 1 the sum is 4, and a random 0.6 scales to 2.4.
        // Subtracting 2 leaves 0.4, and subtracting 1 reaches -0.6, so the second option is
        // chosen. If a pass runs out without reaching zero, the draw is retried, up to three times
        // in all.
        for (int dropAttemptsMade = 0; dropAttemptsMade < 3; dropAttemptsMade++)
        {
            float distributionSumPerIteration = _dropOptions.Sum(x => x.GetChanceToDrop(_dropOptions, _ignoreDropGroups));
            float selectedFromDistribution = Random.value * distributionSumPerIteration;
            foreach (ModuleDropInformation t in _dropOptions)
            {
                selectedFromDistribution -= t.GetChanceToDrop(_dropOptions, _ignoreDropGroups);
                if (selectedFromDistribution <= 0)
                {
                    SelectModuleData(t.moduleData);
                    return;
                }
            }
        }
    }

    protected void SelectModuleData(DataObjectModule moduleData)
    {
        SelectedModuleData = moduleData;
        LogLine("Selected module " + SelectedModuleData.fileName, LogType.status);
        // A fresh trading config records the final class level and rarity. After relaxation these
        // can differ from the values requested.
        SelectedModuleData.TradingConfig = new DataObjectModuleTrading();
        SelectedModuleData.TradingConfig.treasureClass = _treasureClass.Level;
        SelectedModuleData.TradingConfig.rarity = _rarity;
    }
}
