/*
 * Wishlist button shown only in the demo content scope. It starts a glare animation 1.5 seconds
 * after start, and a click opens the game's store page.
 */
using System.Collections;
using Steamworks;
using UnityEngine;

public class UiButtonSpecificitySteamWishlist : UIButtonSpecificity, IHasAnimator
{
    const uint SteamAppId = 0u; // placeholder: the game's Steam app id

    public string link;

    [SerializeField] Animator _animator;
    public Animator Animator => _animator;

    public override bool IsVisible()
    {
        return BasicManager<ScopeManager>.instance.ContentScope == ContentScope.Demo;
    }

    public override void Start()
    {
        base.Start();
        // Re-evaluates the button's visibility after base setup, which applies the demo-only rule
        // above.
        _uiButton.RefreshVisibility();

        StartCoroutine(GlareCoroutine());
    }

    protected IEnumerator GlareCoroutine()
    {
        yield return new WaitForSeconds(1.5f);

        Animator?.SetBool("isConditionFulfilled", true);
    }

    public void ExchangeValuesWithAnimator()
    {
    }

    public override void Click()
    {
        base.Click();
        // Without an initialized Steam client, the link opens in a browser instead of the Steam
        // overlay.
        if (!SteamManager.Initialized)
        {
            Application.OpenURL(link);
            return;
        }

        SteamFriends.ActivateGameOverlayToStore(new AppId_t(SteamAppId), EOverlayToStoreFlag.k_EOverlayToStoreFlag_None);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }
}
