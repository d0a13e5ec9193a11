/*
 * Colors the plasma icon of a camp structure's price tag with one of three serialized colors.
 * RefreshColor picks purple when the current level sequence is a camp visit whose downpayment the
 * unlock controller allows. It picks green when that camp visit already holds a downpayment for
 * this structure's configuration, and gray otherwise, including outside camp visits. It runs once
 * at Start, then on level sequence changes, plasma amount changes, any structure unlock in the
 * camp, and this structure's unlock or downpayment status changes.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class CampStructurePriceTagPlasmaIcon : IconSpecificity
{
    [SerializeField, FormerlySerializedAs("priceTag")] private CampStructurePriceTag _priceTag;
    private CampStructure CampStructure => _priceTag.CampStructure;
    [SerializeField] private Color _colorPurple;
    [SerializeField] private Color _colorGreen;
    [SerializeField] private Color _colorGray;
    
    public override void Start()
    {
        base.Start();
        BasicManager<SequenceQueue>.instance.LevelSequenceChanged.AddListener(OnLevelSequenceChanged);
        BasicManager<EconomyManager>.instance.PlasmaAmountChanged += RefreshColor;
        CampStructure.Camp.StructureUnlocked.AddListener(RefreshColor);
        CampStructure.UnlockController.UnlockStatusChanged += RefreshColor;
        CampStructure.UnlockController.DownpaymentStatusChanged += RefreshColor;
        // Applies a color immediately, since none of the hooked events need to fire before the
        // icon is first shown.
        RefreshColor();
    }

    private void OnLevelSequenceChanged(LevelSequence oldSequence, LevelSequence newSequence)
    {
        RefreshColor();
    }

    protected void RefreshColor()
    {
        LevelSequenceCampVisit _sequence = BasicManager<SequenceQueue>.instance.CurrentLevelSequence as LevelSequenceCampVisit;
        // Purple is checked first, so a structure that still allows a downpayment shows purple
        // even if one was already put down.
        if (_sequence != null && CampStructure.UnlockController.AllowsDownpayment(_sequence))
        {_icon.image.color = _colorPurple; return;}
        LevelSequenceCampVisit _otherSequence = BasicManager<SequenceQueue>.instance.CurrentLevelSequence as LevelSequenceCampVisit;
        if (_otherSequence != null && _otherSequence.DidAlreadyPutDownpayment(CampStructure.Configuration))
        {_icon.image.color = _colorGreen; return;}
        _icon.image.color = _colorGray;
    }
    
    public override void OnDestroy()
    {
        base.OnDestroy();
        if (BasicManager<SequenceQueue>.IsInstanceValid)
        {BasicManager<SequenceQueue>.instance.LevelSequenceChanged.RemoveListener(OnLevelSequenceChanged);}
        if (BasicManager<EconomyManager>.IsInstanceValid)
        {BasicManager<EconomyManager>.instance.PlasmaAmountChanged -= RefreshColor;}
        if (CampStructure != null)
        {
            CampStructure.Camp?.StructureUnlocked.RemoveListener(RefreshColor);
            if (CampStructure.UnlockController)
            {
                CampStructure.UnlockController.UnlockStatusChanged -= RefreshColor;
                CampStructure.UnlockController.DownpaymentStatusChanged -= RefreshColor;
            }
        }
    }
}
