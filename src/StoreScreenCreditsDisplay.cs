/*
 * Shows the economy manager's Plasma amount as text and refreshes it on each PlasmaAmountChanged.
 * Subscribing and unsubscribing are both skipped when no valid EconomyManager exists.
 */
using UnityEngine;
using UnityEngine.UI;


public class StoreScreenCreditsDisplay : BasicDisplay {
    public override void Start() {
        base.Start();
        if(BasicManager<EconomyManager>.IsInstanceValid) {
            BasicManager<EconomyManager>.instance.PlasmaAmountChanged += RefreshDisplayText;
        }
    }

    public override void RefreshDisplayText() {
        display.text = BasicManager<EconomyManager>.instance.Plasma.ToString();
    }

    public override void OnDestroy() {
        base.OnDestroy();
        if(BasicManager<EconomyManager>.IsInstanceValid) {
            BasicManager<EconomyManager>.instance.PlasmaAmountChanged -= RefreshDisplayText;
        }
    }
}
