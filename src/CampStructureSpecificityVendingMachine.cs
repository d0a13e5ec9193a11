/*
 * Runs a camp vending machine. At the start of each camp visit it draws up to four modules at
 * random from its droppable candidates. Opening it builds a store sequence under the current run
 * and gives the store this visit's module list with no surcharge. It then starts resolving that
 * sequence on the sequence queue, set up to return to the camp afterwards. Each purchase removes
 * the bought module from the visit's list.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FMODUnity;
using KoboldKit;
using UnityEngine;

public class CampStructureSpecificityVendingMachine : CampStructureSpecificity
{
    [SerializeField] List<DataObjectModule> _possibleModuleData = new List<DataObjectModule>();
    [SerializeField] List<DataObjectModule> _moduleDataThisVisit = new List<DataObjectModule>();
    [SerializeField] private StoreModular _store;

    public override void Start()
    {
        base.Start();
        _campStructure.Camp.StartedCampVisit += OnCampVisitStarted;
    }

    private void OnCampVisitStarted(LevelSequenceCampVisit visit)
    {
        _moduleDataThisVisit.Clear();
        // Only candidates whose module configuration can currently drop are eligible; with fewer
        // than four eligible, Take returns a shorter list.
        List<DataObjectModule> possibleModulesShuffled = _possibleModuleData.Where(x => ModuleFactory.instance.GetModuleConfiguration(x.fileName).CanBeDropped).ToList();
        possibleModulesShuffled.Shuffle();
        _moduleDataThisVisit = possibleModulesShuffled.Take(4).ToList();
    }
    
    private void OnPlayerHasBoughtModule(Module module)
    {
        // Matches by file name against the configuration name and removes only the first match, so
        // duplicate entries keep their other copies.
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
        _store.SurchargeWhenSellingToPlayer = 0;
        _store.TreasureClass = campVisit.Chapter.ID;
        _store.ModuleData = _moduleDataThisVisit;

        StoreSequence storeSequence = storeSequenceGO.AddComponent<StoreSequence>();
        storeSequence.ScreenModuleLeftToReturnTo = ScreenModeLeft.modular;
        storeSequence.ScreenModuleRightToReturnTo = ScreenModeRight.camp;
        // These fields tell the store sequence which screens, level sequence and run phase to
        // restore when it finishes.
        storeSequence.LevelSequenceToJumpBackInto = campVisit;
        storeSequence.RunPhaseToJumpBackInto = RunPhase.camp;
        storeSequence.SequenceTree = new SequenceTree(storeSequence);
        _store.levelSequence = storeSequence;
        storeSequence.Level = campVisit.Level;
        storeSequence.Happening = _store;
        // The store is entered before resolution starts, and the sequence queue runs the
        // coroutine, so Open returns without waiting for any purchase.
        storeSequence.Happening.Enter();
        SequenceQueue.instance.StartCoroutine(storeSequence.Resolve());
    }
}
