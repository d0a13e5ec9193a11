/*
 * Price tag over a camp structure, subordinate to the visual that represents it; the CampStructure
 * is that representation's represented object. The tag is visible only for a locked structure
 * whose prerequisites are all fulfilled, which is legal in scope, and whose unlock is not illegal
 * in run mode. Visibility is recomputed when the level sequence changes, when the structure's
 * unlock or downpayment status changes, and when the camp reports any structure unlocked.
 */
using System;
using System.Linq;
using Artees.UnitySpriteOutlineAndGlow;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class CampStructurePriceTag : UIElement, ISubordinateUI
{
    /// <summary>
    /// Stored as BasicVisual for serialization and cast to IRepresentation on read; the cast yields
    /// null if the assigned visual does not implement it.
    /// </summary>
    [FormerlySerializedAs("superordinateRepresentation")] [SerializeField] private BasicVisual _superordinateRepresentation;
    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;
    public CampStructure CampStructure => RepresentedObject as CampStructure;
    
    public override bool IsVisible()
    {
        // Count() == 0 means no prerequisite is left unfulfilled; an empty prerequisite sequence
        // passes.
        return CampStructure.UnlockController.UnlockStatus == UnlockStatus.locked
               && CampStructure.Configuration.UnfulfilledPrerequisites().Count() == 0
               && CampStructure.Configuration.IsLegalInScope
               && !CampStructure.UnlockController.UnlockIllegalInRunMode;
    }
    
    public override void Start()
    {
        base.Start();
        BasicManager<SequenceQueue>.instance.LevelSequenceChanged.AddListener(OnLevelSequenceChanged);
        CampStructure.UnlockController.UnlockStatusChanged += RefreshVisibility;
        CampStructure.UnlockController.DownpaymentStatusChanged += RefreshVisibility;
        CampStructure.Camp.StructureUnlocked.AddListener(RefreshVisibility);
    }

    private void OnLevelSequenceChanged(LevelSequence oldSequence, LevelSequence newSequence)
    {
        RefreshVisibility();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (BasicManager<SequenceQueue>.IsInstanceValid)
        {BasicManager<SequenceQueue>.instance.LevelSequenceChanged.RemoveListener(OnLevelSequenceChanged);}
        if (CampStructure != null && CampStructure.UnlockController)
        {
            CampStructure.UnlockController.UnlockStatusChanged -= RefreshVisibility;
            CampStructure.UnlockController.DownpaymentStatusChanged -= RefreshVisibility;
            CampStructure.Camp?.StructureUnlocked.RemoveListener(RefreshVisibility);
        }
    }
}
