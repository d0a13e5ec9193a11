/*
 * Localized text on a price tag that shows " / " followed by the plasma needed to unlock the
 * structure, read from its configuration; with PlasmaToUnlock of 40 the text is " / 40". It
 * refreshes on plasma amount changes when an EconomyManager exists at Start, and on the
 * structure's unlock or downpayment status changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class CampStructurePriceTagTotalCostDisplay : LocalizedDisplaySpecificity
{
    [SerializeField] private CampStructurePriceTag _priceTag;
    private CampStructure CampStructure => _priceTag.CampStructure;
    
    public override void Start()
    {
        base.Start();
        if (BasicManager<EconomyManager>.IsInstanceValid)
        {BasicManager<EconomyManager>.instance.PlasmaAmountChanged += _localizedDisplay.RefreshDisplayText;}
        CampStructure.UnlockController.UnlockStatusChanged += _localizedDisplay.RefreshDisplayText;
        CampStructure.UnlockController.DownpaymentStatusChanged += _localizedDisplay.RefreshDisplayText;
    }
    
    public override string GrabLocalizedString()
    {
        return " / " + CampStructure.Configuration.PlasmaToUnlock.ToString();
    }
    
    public override void OnDestroy()
    {
        base.OnDestroy();
        if (BasicManager<EconomyManager>.IsInstanceValid)
        {BasicManager<EconomyManager>.instance.PlasmaAmountChanged -= _localizedDisplay.RefreshDisplayText;}
        // Skips unhooking when the structure is missing or its unlock controller is gone.
        if (CampStructure != null && CampStructure.UnlockController)
        {
            CampStructure.UnlockController.UnlockStatusChanged -= _localizedDisplay.RefreshDisplayText;
            CampStructure.UnlockController.DownpaymentStatusChanged -= _localizedDisplay.RefreshDisplayText;
        }
    }
}
