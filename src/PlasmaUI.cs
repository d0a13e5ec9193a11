/*
 * Drives the plasma counter's visibility and its receive and spend animations from manager events.
 * OnEnable subscribes to screen layout changes, user interface visibility and, when an economy
 * manager exists, its plasma events; OnDisable removes the same handlers. The counter is visible
 * only when an economy manager exists, the plasma display is not hidden and the user interface is
 * not hidden.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PlasmaUI : UIElement, IHasAnimator
{
    [SerializeField]
    private Animator animator;
    public Animator Animator { get { return animator; } }

    #region Lifecycle 

    protected override void OnEnable()
    {
        base.OnEnable();
        BasicManager<ScreenManager>.instance.screenLayoutChanged.AddListener(RefreshVisibility);
        BasicManager<Game>.instance.UserInterfaceVisibilityChanged += RefreshVisibility;
        // The economy subscriptions are optional: without a valid economy manager the counter
        // never animates, and IsVisible stays false.
        if (BasicManager<EconomyManager>.IsInstanceValid)
        {
            BasicManager<EconomyManager>.instance.PlasmaReceived += ReceivePlasma;
            BasicManager<EconomyManager>.instance.PlasmaSpent += SpendPlasma;
            BasicManager<EconomyManager>.instance.PlasmaDisplayVisibilityChanged += RefreshVisibility;
        }
        // Keeps the animator's state and parameters while the object is disabled, so a pose or
        // trigger survives a disable and enable cycle.
        if (Animator)
            Animator.keepAnimatorStateOnDisable = true;
        ExchangeValuesWithAnimator();
    }

    public override bool IsVisible()
    {
        return BasicManager<EconomyManager>.IsInstanceValid
            && !(BasicManager<EconomyManager>.instance.HidePlasmaDisplay)
            && !(BasicManager<Game>.instance.IsUserInterfaceHidden);
    }

    public void ExchangeValuesWithAnimator() { }

    #endregion

    #region Callbacks

    protected void ReceivePlasma()
    {
        animator.SetTrigger("Receive");
    }

    protected void SpendPlasma()
    {
        animator.SetTrigger("Spend");
    }

    #endregion

    #region Tear Down

    protected override void OnDisable()
    {
        base.OnDisable();
        // Each manager is checked before unsubscribing, so teardown skips any manager that is no
        // longer valid.
        if (BasicManager<Game>.IsInstanceValid)
            BasicManager<Game>.instance.UserInterfaceVisibilityChanged -= RefreshVisibility;
        if (BasicManager<ScreenManager>.IsInstanceValid)
            BasicManager<ScreenManager>.instance.screenLayoutChanged.RemoveListener(RefreshVisibility);
        if (BasicManager<EconomyManager>.IsInstanceValid)
        {
            BasicManager<EconomyManager>.instance.PlasmaDisplayVisibilityChanged -= RefreshVisibility;
            BasicManager<EconomyManager>.instance.PlasmaReceived -= ReceivePlasma;
            BasicManager<EconomyManager>.instance.PlasmaSpent -= SpendPlasma;
        }
    }

    #endregion 
}
