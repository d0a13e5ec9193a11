/*
 * Shows the store balance as signed text coloured by its sign, and is visible while the store is
 * active. Both text and colour refresh on every BalanceChanged.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class StoreScreenBalanceDisplay : BasicDisplay {
    [SerializeField, FormerlySerializedAs("store")]
    private StoreModular _store;

    public override bool IsVisible() => _store.CurrentlyActive;

    public override void Start() {
        base.Start();
        _store.BalanceChanged += RefreshDisplayColor;
        _store.BalanceChanged += RefreshDisplayText;
        // Run once after subscribing so the current balance shows before any change fires.
        RefreshDisplayColor();
        RefreshDisplayText();
    }

    public override void RefreshDisplayText() {
        display.text = ExtensionMethods.SignedString(_store.Balance);
    }

    public void RefreshDisplayColor() {
        // Green above zero, light red below zero, grey at exactly zero.
        if (_store.Balance > 0) {
            display.color = Color.green;
            return;
        }
        if (_store.Balance < 0) {
            display.color = new Color(1f, 0.2f, 0.2f);
            return;
        }
        display.color = Color.grey;
    }

    public override void OnDestroy() {
        base.OnDestroy();
        _store.BalanceChanged -= RefreshDisplayColor;
        _store.BalanceChanged -= RefreshDisplayText;
    }
}
