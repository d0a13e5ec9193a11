/*
 * Localized text on a price tag that shows the structure's current downpayment as a plain number,
 * read from the tag's CampStructure. The text is refreshed when the plasma amount changes (if an
 * EconomyManager exists at Start) and when the structure's unlock or downpayment status changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class CampStructurePriceTagDownpaymentDisplay : LocalizedDisplaySpecificity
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
        return CampStructure.UnlockController.CurrentDownpayment.ToString();
    }
    
    public override void OnDestroy()
    {
        base.OnDestroy();
        if (BasicManager<EconomyManager>.IsInstanceValid)
        {BasicManager<EconomyManager>.instance.PlasmaAmountChanged -= _localizedDisplay.RefreshDisplayText;}
        // Uses Unity's object truth test, so a destroyed structure or controller skips the unhook
        // instead of being dereferenced.
        if (CampStructure && CampStructure.UnlockController)
        {
            CampStructure.UnlockController.UnlockStatusChanged -= _localizedDisplay.RefreshDisplayText;
            CampStructure.UnlockController.DownpaymentStatusChanged -= _localizedDisplay.RefreshDisplayText;
        }
    }
}
