/*
 * Deal button whose deal counts as pending when the active store has modules to buy from or sell
 * to the player. It also refreshes on module rack composition changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIButtonSpecificityStoreScreenModularDealButton : UIButtonSpecificityStoreScreenDealButton {
    /// <summary>
    /// Here | binds tighter than &amp;&amp;, so this reads as Store &amp;&amp; CurrentlyActive
    /// &amp;&amp; (either count above zero), and both counts are evaluated.
    /// </summary>
    public override bool IsDealing() => Store 
        && Store.CurrentlyActive 
        && Store.ModulesToBuyFromPlayer.Count > 0 
        | Store.ModulesToSellToPlayer.Count > 0;

    public override void Start() {
        base.Start();
        Store.ModuleRack.moduleCompositionChanged.AddListener(_uiButton.RefreshInteractivity);
        Store.ModuleRack.moduleCompositionChanged.AddListener(ExchangeValuesWithAnimator);
    }

    public override void OnDestroy() {
        base.OnDestroy();
        Store.ModuleRack.moduleCompositionChanged.RemoveListener(_uiButton.RefreshInteractivity);
        Store.ModuleRack.moduleCompositionChanged.RemoveListener(ExchangeValuesWithAnimator);
    }
}
