/*
 * Store level content. Its module list is generated per chapter on Start unless restored from
 * data, and Realize builds a StoreModular and a StoreSequence that shows it. The store is entered
 * like a happening and resolved on SequenceQueue. Afterwards the screens go back to story and
 * level selection, and the run goes back to level selection. Only the module list is saved.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LevelContentStoreModular : LevelContent, ISerializable
{
    public override bool CanBeReentered
    {
        get { return false; }
    }

    public override bool AllowsHealing
    {
        get { return true; }
    }

    [SerializeField]
    StoreModular _store;

    [SerializeField]
    List<DataObjectModule> _moduleData = new List<DataObjectModule>();

    public void Start()
    {
        // An empty list means there is no saved stock, so new modules are generated from the
        // chapter ID; restored data keeps its modules.
        if(_moduleData.Count == 0)
        {
            StoreGenerationOperation storeGenerationOperation = new StoreGenerationOperation(Level.Chapter.ID);
            storeGenerationOperation.Perform();
            _moduleData = storeGenerationOperation.ModuleData;
        }
    }

    public override void Realize()
    {
        GameObject levelSequenceCreation = new GameObject("Store Sequence");
        levelSequenceCreation.transform.SetParent(BasicManager<RunManager>.instance.currentRun.transform);
        _store = BasicManager<LevelContentFactory>.instance.InstantiateStore();
        // The chapter ID also serves as the store's treasure class.
        _store.TreasureClass = this.Level.Chapter.ID;
        _store.ModuleData = _moduleData;
        _store.transform.SetParent(levelSequenceCreation.transform);
        // The sequence component sits on the same object that parents the store, under the current
        // run.
        StoreSequence storeSequence = levelSequenceCreation.AddComponent<StoreSequence>();
        storeSequence.ScreenModuleLeftToReturnTo = ScreenModeLeft.story;
        storeSequence.ScreenModuleRightToReturnTo = ScreenModeRight.levelSelection;
        storeSequence.RunPhaseToJumpBackInto = RunPhase.levelSelection;
        storeSequence.SequenceTree = new SequenceTree(storeSequence);
        _store.levelSequence = storeSequence;
        this.Level.levelSequence = storeSequence;
        storeSequence.Level = this.Level;

        storeSequence.Happening = _store;
        // The store is entered before the sequence coroutine starts.
        storeSequence.Happening.Enter();

        BasicManager<SequenceQueue>.instance.StartCoroutine(storeSequence.Resolve());
    }

    #region DataTransportation
    public override void EstablishFromDataObject(DataObject dataObject)
    {
        // A direct cast, so other data types throw an InvalidCastException.
        DataObjectLevelContentStoreModular dataTyped = (DataObjectLevelContentStoreModular)dataObject;
        this._moduleData = dataTyped.moduleData;
    }

    public override DataObject ToDataObject(DataObject dataObject)
    {
        base.ToDataObject(dataObject);

        (dataObject as DataObjectLevelContentStoreModular).moduleData = this._moduleData;

        return dataObject as DataObjectLevelContentStoreModular;
    }
    #endregion DataTransportation
}
