/*
 * Runs a camp workshop that sells rare modules. On each camp visit it reuses the tutorial module
 * list when a tutorial is active. Otherwise it rolls one rare module from each of treasure classes
 * 1, 2 and 3, passing along a growing list of configurations already dropped. Opening it builds a
 * store sequence under the current run the same way the vending machine does, except that it
 * leaves the store's surcharge untouched. Buying a module removes it from the visit's list.
 */
using System.Collections;
using System.Collections.Generic;
using FMODUnity;
using KoboldKit;
using UnityEngine;

public class CampStructureSpecificityWorkshop : CampStructureSpecificity
{
    [SerializeField] List<DataObjectModule> _moduleDataTutorial = new List<DataObjectModule>();
    [SerializeField] List<DataObjectModule> _moduleDataThisVisit = new List<DataObjectModule>();
    [SerializeField] private StoreModular _store;

    public override void Start()
    {
        base.Start();
        _campStructure.Camp.StartedCampVisit += OnCampVisitStarted;
    }

    private void OnCampVisitStarted(LevelSequenceCampVisit visit)
    {
        _moduleDataThisVisit = new List<DataObjectModule>();

        if (TutorialManager.IsInstanceValid)
        {
            // The visit list becomes the tutorial list object itself, so purchases during a
            // tutorial remove entries from the serialized tutorial list.
            _moduleDataThisVisit = _moduleDataTutorial;
            return;
        }

        // Grows by one configuration per roll and is handed to each following drop operation.
        List<ModuleConfiguration> alreadyDroppedModuleConfiguration = new List<ModuleConfiguration>();
        GenerateRareModule(1, alreadyDroppedModuleConfiguration);
        GenerateRareModule(2, alreadyDroppedModuleConfiguration);
        GenerateRareModule(3, alreadyDroppedModuleConfiguration);
    }

    protected void GenerateRareModule(int treasureClass,
        List<ModuleConfiguration> alreadyDroppedModuleConfiguration)
    {
        // Rolls one rare module from the given treasure class, with an empty list of drop slots.
        ModuleDropOperation dropAssembly = new ModuleDropOperation(TreasureManager.instance.GetTreasureClass(treasureClass), ModuleRarity.rare,
            new List<ModuleDropSlot>(), alreadyDroppedModuleConfiguration);
        dropAssembly.Perform();
        DataObjectModule rareModuleData = dropAssembly.SelectedModuleData;
        // Replaces any trading data with the roll's class and rarity and a price modifier of zero.
        rareModuleData.TradingConfig = new DataObjectModuleTrading { treasureClass = treasureClass, rarity = ModuleRarity.rare, priceModifier = 0};
        _moduleDataThisVisit.Add(rareModuleData);
        alreadyDroppedModuleConfiguration.Add(ModuleFactory.instance.GetModuleConfiguration(rareModuleData.fileName));
    }

    private void OnPlayerHasBoughtModule(Module module)
    {
        // Removes only the first entry whose file name matches the bought module's configuration
        // name.
        DataObjectModule bought = _moduleDataThisVisit.Find(x => x.fileName == module.Configuration.name);
        if (bought != null)
        {
            _moduleDataThisVisit.Remove(bought);
        }
    }

    public override IEnumerator Open(LevelSequenceCampVisit campVisit)
    {
        yield return StartCoroutine(base.Open(campVisit));
        
        GameObject storeSequenceGO = new GameObject("Store Sequence");
        storeSequenceGO.transform.SetParent(RunManager.instance.currentRun.transform);

        _store = LevelContentFactory.instance.InstantiateStore();
        _store.transform.SetParent(storeSequenceGO.transform);
        
        _store.PlayerHasBoughtModule += OnPlayerHasBoughtModule;
        // The store's treasure class comes from the chapter ID, separate from the per-item classes
        // 1 to 3 stored in the trading data.
        _store.TreasureClass = campVisit.Chapter.ID;
        _store.ModuleData = _moduleDataThisVisit;

        StoreSequence storeSequence = storeSequenceGO.AddComponent<StoreSequence>();
        storeSequence.ScreenModuleLeftToReturnTo = ScreenModeLeft.modular;
        storeSequence.ScreenModuleRightToReturnTo = ScreenModeRight.camp;
        storeSequence.LevelSequenceToJumpBackInto = campVisit;
        storeSequence.RunPhaseToJumpBackInto = RunPhase.camp;
        storeSequence.SequenceTree = new SequenceTree(storeSequence);
        _store.levelSequence = storeSequence;
        storeSequence.Level = campVisit.Level;
        storeSequence.Happening = _store;
        storeSequence.Happening.Enter();
        SequenceQueue.instance.StartCoroutine(storeSequence.Resolve());
    }
}
