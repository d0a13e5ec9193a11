/*
 * Picks the localized label from the sign of the store balance: revenue above zero, expenses below
 * zero, and the neutral balance label at zero.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class StoreScreenBalanceDescription : LocalizedDisplay {
    [SerializeField, FormerlySerializedAs("store")]
    private StoreModular _store;

    public override string LocalizedStringSetID() {
        if (_store.Balance > 0) {
            return "ui-store-revenue";
        }
        if (_store.Balance < 0) {
            return "ui-store-expenses";
        }
        return "ui-store-balance";
    }
}
