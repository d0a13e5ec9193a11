/*
 * Fills a store with five modules for a given treasure class, in a fixed order: a potion, two rare
 * modules and two uncommon modules. Each module's configuration goes into a shared list that every
 * later drop receives as forbidden, so the picks tend not to repeat. Each pick gets a trading
 * config with its final class, rarity and price modifier. Call Perform once, then read ModuleData.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class StoreGenerationOperation : BasicOperation
{
    [SerializeField] int _treasureClass;
    [SerializeField] private List<ModuleConfiguration> _alreadyDroppedModuleConfiguration = new List<ModuleConfiguration>();

    /// <summary>
    /// Store stock in generation order: potion, rare at a higher class, rare at the base class,
    /// uncommon at a higher class, uncommon at the base class.
    /// </summary>
    [SerializeField] public List<DataObjectModule> ModuleData = new List<DataObjectModule>();

    public StoreGenerationOperation(int treasureClass)
    {
        _treasureClass = treasureClass;
    }

    public override void Perform()
    {
        GeneratePotion(_alreadyDroppedModuleConfiguration);

        // Each rarity gets one offer at class plus one with price modifier -1, then one at the
        // base class with modifier 0.
        GenerateRareModule(1, -1, _alreadyDroppedModuleConfiguration);

        GenerateRareModule(0, 0, _alreadyDroppedModuleConfiguration);

        GenerateUncommonModule(1, -1, _alreadyDroppedModuleConfiguration);

        GenerateUncommonModule(0, 0, _alreadyDroppedModuleConfiguration);
    }

    protected void GeneratePotion(List<ModuleConfiguration> alreadyDroppedModuleConfiguration)
    {
        // The potion is taken directly from the treasure class's drop list by file name, without
        // the weighted drop.
        DataObjectModule moduleData = TreasureManager.instance.GetTreasureClass(_treasureClass).ModuleDropInformation.Find(x => x.moduleData.fileName == "module-effectorpotion").moduleData;
        moduleData.TradingConfig = new DataObjectModuleTrading()
        {
            treasureClass = _treasureClass,
            rarity = ModuleRarity.common,
            priceModifier = -2,
        };
        ModuleData.Add(moduleData);
        // Recording the potion forbids its configuration for the four drops that follow.
        alreadyDroppedModuleConfiguration.Add(ModuleFactory.instance.GetModuleConfiguration(moduleData.fileName));
    }

    protected void GenerateRareModule(int treasureClassBonus, int priceModifier, List<ModuleConfiguration> alreadyDroppedModuleConfiguration)
    {
        // The clamp keeps the class in the range 1 to 4. For example, base 4 with bonus 1 gives 4,
        // and base 0 with bonus 0 gives 1.
        int finalTreasureClass = Mathf.Clamp(_treasureClass + treasureClassBonus, 1, 4);
        ModuleDropOperation moduleDropOperation = new ModuleDropOperation(TreasureManager.instance.GetTreasureClass(finalTreasureClass), ModuleRarity.rare, new List<ModuleDropSlot>(), alreadyDroppedModuleConfiguration);
        moduleDropOperation.Perform();
        DataObjectModule moduleData = moduleDropOperation.SelectedModuleData;

        // This replaces the trading config set by the drop. It uses the requested rarity and the
        // clamped class, even if the drop fell back to other values, and adds the price modifier.
        moduleData.TradingConfig = new DataObjectModuleTrading()
        {
            treasureClass = finalTreasureClass,
            rarity = ModuleRarity.rare,
            priceModifier = priceModifier,
        };
        ModuleData.Add(moduleData);
        alreadyDroppedModuleConfiguration.Add(ModuleFactory.instance.GetModuleConfiguration(moduleData.fileName));
    }

    protected void GenerateUncommonModule(int treasureClassBonus, int priceModifier, List<ModuleConfiguration> alreadyDroppedModuleConfiguration)
    {
        int finalTreasureClass = Mathf.Clamp(_treasureClass + treasureClassBonus, 1, 4);
        // Each uncommon gets one random slot restriction; output takes values from 0.66 upward, so
        // its share is slightly larger than the others.
        ModuleDropOperation moduleDropOperation = new ModuleDropOperation(TreasureManager.instance.GetTreasureClass(finalTreasureClass), ModuleRarity.uncommon, ModuleDropOperation.ListWithRandomModuleDropSlot(0.33f, 0.33f, 0.33f), alreadyDroppedModuleConfiguration);
        moduleDropOperation.Perform();
        DataObjectModule moduleData = moduleDropOperation.SelectedModuleData;

        moduleData.TradingConfig = new DataObjectModuleTrading()
        {
            treasureClass = finalTreasureClass,
            rarity = ModuleRarity.uncommon,
            priceModifier = priceModifier,
        };
        ModuleData.Add(moduleData);
        alreadyDroppedModuleConfiguration.Add(ModuleFactory.instance.GetModuleConfiguration(moduleData.fileName));
    }
}
