/*
 * Level content that stands for a happening chosen by code. Realize asks LevelContentFactory for
 * the happening, wraps it in a LevelSequenceHappening tied to the level, enters it and resolves
 * the sequence on SequenceQueue. Only the code is saved and restored.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
[XmlRoot("Happening")]
public class LevelContentHappening : LevelContent, ISerializable
{
    public override void Realize()
    {
        base.Realize();

        Happening happening = BasicManager<LevelContentFactory>.instance.InstantiateHappening(this);

        // If the factory finds nothing for the code, the error is logged and no sequence is
        // created, so this call assigns no levelSequence.
        if (!happening)
        {
            Debug.LogError("Happening not found for code: " + code);
            return;
        }
        happening.transform.SetParent(BasicManager<RunManager>.instance.currentRun.transform);
        GameObject levelSequenceCreation = new GameObject("LevelSequence Happening " + code);
        levelSequenceCreation.transform.SetParent(BasicManager<RunManager>.instance.currentRun.transform);
        LevelSequenceHappening levelSequenceHappening = levelSequenceCreation.AddComponent<LevelSequenceHappening>();
        // After the happening, the screens return to story on the left and level selection on the
        // right.
        levelSequenceHappening.ScreenModuleLeftToReturnTo = ScreenModeLeft.story;
        levelSequenceHappening.ScreenModuleRightToReturnTo = ScreenModeRight.levelSelection;
        levelSequenceHappening.SequenceTree = new SequenceTree(levelSequenceHappening);

        Level.levelSequence = levelSequenceHappening;
        levelSequenceHappening.Level = Level;

        levelSequenceHappening.Happening = happening;
        // The back-link must be set before the happening exits, since Exit marks this sequence
        // finished through it.
        happening.levelSequence = levelSequenceHappening;
        happening.Enter();

        BasicManager<SequenceQueue>.instance.StartCoroutine(levelSequenceHappening.Resolve());
    }

    #region DataTransportation
    public override void EstablishFromDataObject(DataObject dataObject)
    {
        DataObjectLevelContentHappening dataTyped = dataObject as DataObjectLevelContentHappening;
        this.code = dataTyped.code;
    }

    public override DataObject ToDataObject(DataObject dataObject)
    {
        DataObjectLevelContentHappening dataObjectTyped = dataObject as DataObjectLevelContentHappening;
        base.ToDataObject(dataObject);
        dataObjectTyped.code = code;

        return dataObjectTyped;
    }
    #endregion DataTransportation
}
