/*
 * Exit button for a Happening. It is interactable, and its animator shows the condition as
 * fulfilled, only while the happening exists and can be exited. Both refresh on each
 * statusChanged. A click runs the base click and then exits the happening.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class UIButtonSpecificityHappeningExit : UIButtonSpecificity, IHasAnimator {

    [SerializeField, FormerlySerializedAs("levelHappening")]
    protected Happening _happening;

    [SerializeField] private Animator _animator;
    public Animator Animator => _animator;

    public override bool IsInteractable() => _happening && _happening.CanBeExited();

    public override void Start() {
        base.Start();
        // Navigation mode None stops keyboard and gamepad navigation from moving focus onto or off
        // this button.
        _uiButton.button.navigation = new Navigation() { mode = Navigation.Mode.None };
        _happening.statusChanged.AddListener(_uiButton.RefreshInteractivity);
        _happening.statusChanged.AddListener(ExchangeValuesWithAnimator);
    }

    public void ExchangeValuesWithAnimator() {
        Animator.SetBool("isConditionFulfilled", _happening && _happening.CanBeExited());
    }

    public override void Click() {
        base.Click();
        _happening.Exit();
    }

    public override void OnDestroy() {
        base.OnDestroy();
        _happening?.statusChanged.RemoveListener(_uiButton.RefreshInteractivity);
        _happening?.statusChanged.RemoveListener(ExchangeValuesWithAnimator);
    }
}
