/*
 * Chooses which store instruction string the localized display shows, based on the store's pending
 * trades and the player's funds. The display refreshes on each balance change and each Plasma
 * change, so the chosen ID follows both.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;


public class StoreScreenModularDisplay : LocalizedDisplaySpecificity {
    [SerializeField, FormerlySerializedAs("storeModular")]
    private StoreModular _store;
    public const string LOC_STRING_TAKEMODULE = "store-takemodule";
    public const string LOC_STRING_CLICKTOSELL = "store-clicktosell";
    public const string LOC_STRING_CLICKTOBUY = "store-clicktobuy";
    public const string LOC_STRING_CLICKTODEAL = "store-clicktodeal";
    public const string LOC_STRING_NOPLASMA = "store-noplasma";

    public override void Start() {
        base.Start();
        _store.BalanceChanged += _localizedDisplay.RefreshDisplayText;
        if(BasicManager<EconomyManager>.IsInstanceValid) {
            BasicManager<EconomyManager>.instance.PlasmaAmountChanged += _localizedDisplay.RefreshDisplayText;
        }
    }

    /// <summary>
    /// Checked in order. Empty lists give take-module, and buying only from the player gives
    /// click-to-sell with no funds check. Selling to the player needs Balance plus Plasma of at
    /// least zero: that gives click-to-buy, or click-to-deal when buys are pending too. The else
    /// branch runs only when sales exist and funds fall short. For example, Balance -30 with Plasma
    /// 20 sums to -10 and gives no-plasma.
    /// </summary>
    public override string SpecificLocalizedStringID {
        get {
            if(_store.ModulesToSellToPlayer.Count == 0 && _store.ModulesToBuyFromPlayer.Count == 0) {
                return LOC_STRING_TAKEMODULE;
            } else if(_store.ModulesToBuyFromPlayer.Count > 0 && _store.ModulesToSellToPlayer.Count == 0) {
                return LOC_STRING_CLICKTOSELL;
            } else if(_store.ModulesToSellToPlayer.Count > 0 && _store.ModulesToBuyFromPlayer.Count == 0 && _store.Balance + BasicManager<EconomyManager>.instance.Plasma >= 0) {
                return LOC_STRING_CLICKTOBUY;
            } else if(_store.ModulesToSellToPlayer.Count > 0 && _store.ModulesToBuyFromPlayer.Count > 0 && _store.Balance + BasicManager<EconomyManager>.instance.Plasma >= 0) {
                return LOC_STRING_CLICKTODEAL;
            } else {
                return LOC_STRING_NOPLASMA;
            }
        }
    }

    public override void OnDestroy() {
        base.OnDestroy();
        _store.BalanceChanged -= _localizedDisplay.RefreshDisplayText;
        if(BasicManager<EconomyManager>.IsInstanceValid) {
            BasicManager<EconomyManager>.instance.PlasmaAmountChanged -= _localizedDisplay.RefreshDisplayText;
        }
    }
}
