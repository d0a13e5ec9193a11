/*
 * Deal button for a store screen, visible and interactable while the represented store is active.
 * It completes a deal only when the subclass reports a deal pending and funds cover it. Plasma and
 * balance changes refresh interactivity and the animator's isDealing and sufficientFunds flags.
 * Subclasses supply IsDealing, which is false here.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class UIButtonSpecificityStoreScreenDealButton : UIButtonSpecificity, ISubordinateUI, IHasAnimator {

    [SerializeField, FormerlySerializedAs("superordinateRepresentation")]
    private BasicVisual _superordinateRepresentation;
    [SerializeField] private Animator animator;
    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;
    public StoreModular Store => RepresentedObject as StoreModular;
    public Animator Animator => animator;

    public override bool IsInteractable() => Store && Store.CurrentlyActive;
    public virtual bool IsDealing() => false;
    /// <summary>
    /// Balance is added to the player's Plasma, so a negative balance is a cost. Balance -50 with
    /// Plasma 40 gives -10 and fails, while Balance -40 gives 0 and passes.
    /// </summary>
    public bool SufficientFunds() => Store && Store.Balance + BasicManager<EconomyManager>.instance.Plasma >= 0;
    public override bool IsVisible() => Store && Store.CurrentlyActive;

    public override void Start() {
        base.Start();
        BasicManager<EconomyManager>.instance.PlasmaAmountChanged += _uiButton.RefreshInteractivity;
        BasicManager<EconomyManager>.instance.PlasmaAmountChanged += ExchangeValuesWithAnimator;
        Store.BalanceChanged += _uiButton.RefreshInteractivity;
        Store.BalanceChanged += ExchangeValuesWithAnimator;
        if(Animator) {
            Animator.keepAnimatorStateOnDisable = true;
        }
        ExchangeValuesWithAnimator();
    }

    public void ExchangeValuesWithAnimator() {
        if(Animator) {
            Animator.SetBool("isDealing", IsDealing());
            Animator.SetBool("sufficientFunds", SufficientFunds());
        }
    }

    public override void Click() {
        base.Click();
        // Funds don't affect interactivity, so a click without a pending deal or enough funds
        // plays the error sound, when a SoundConfig is set, instead of dealing.
        if (IsDealing() && SufficientFunds()) {
            Store.Deal();
        } else {
            _uiButton.SoundConfig?.Play("error");
        }
    }

    public override void OnDestroy() {
        base.OnDestroy();
        // Each source is checked before unsubscribing because the manager or the store may already
        // be destroyed.
        if (BasicManager<EconomyManager>.IsInstanceValid) {
            BasicManager<EconomyManager>.instance.PlasmaAmountChanged -= _uiButton.RefreshInteractivity;
            BasicManager<EconomyManager>.instance.PlasmaAmountChanged -= ExchangeValuesWithAnimator;
        }
        if(Store) {
            Store.BalanceChanged -= _uiButton.RefreshInteractivity;
            Store.BalanceChanged -= ExchangeValuesWithAnimator;
        }
    }
}
