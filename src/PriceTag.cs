/*
 * Shows a price tag only while the represented camp structure is still locked. Visibility is
 * re-evaluated when the level sequence changes, when the structure's unlock or downpayment status
 * changes, and when the camp unlocks a structure. OnDestroy removes those subscriptions.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class PriceTag : UIElement, ISubordinateUI
{
    [FormerlySerializedAs("superordinateRepresentation")] [SerializeField] private BasicVisual _superordinateRepresentation;
    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;
    public CampStructure CampStructure => RepresentedObject as CampStructure;
    
    public override bool IsVisible()
    {
        return CampStructure.UnlockController.UnlockStatus == UnlockStatus.locked;
    }

    public override void Start()
    {
        base.Start();
        SequenceQueue.instance.LevelSequenceChanged.AddListener(OnLevelSequenceChanged);
        CampStructure.UnlockController.UnlockStatusChanged += RefreshVisibility;
        CampStructure.UnlockController.DownpaymentStatusChanged += RefreshVisibility;
        CampStructure.Camp.StructureUnlocked.AddListener(RefreshVisibility);
    }
    
    /// <summary>
    /// Drops both sequence arguments, because visibility depends only on the unlock status.
    /// </summary>
    private void OnLevelSequenceChanged(LevelSequence oldSequence, LevelSequence newSequence)
    {
        RefreshVisibility();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        CampStructure.UnlockController.UnlockStatusChanged -= RefreshVisibility;
        CampStructure.UnlockController.DownpaymentStatusChanged -= RefreshVisibility;
        CampStructure.Camp?.StructureUnlocked.RemoveListener(RefreshVisibility);
        // The sequence queue can already be invalid during teardown, so it is checked before
        // unsubscribing.
        if (SequenceQueue.IsInstanceValid)
        {
            SequenceQueue.instance.LevelSequenceChanged.RemoveListener(OnLevelSequenceChanged);
        }
    }
}
