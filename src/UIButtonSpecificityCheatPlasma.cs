/*
 * Button specificity that is visible and usable only in cheat mode, and grants one plasma per
 * click. Start refreshes the button and hooks the cheat mode toggle so the button refreshes again
 * on each toggle.
 */
using UnityEngine;

public class UIButtonSpecificityCheatPlasma : UIButtonSpecificity
{
    public override bool IsVisible()
    {
        return base.IsVisible() && BasicManager<CheatManager>.instance.CheatMode;
    }

    public override bool IsInteractable()
    {
        // Interactable whenever visible, so both follow cheat mode.
        return IsVisible();
    }

    public override void Start()
    {
        base.Start();
        _uiButton.Refresh();
        BasicManager<CheatManager>.instance.ToggledCheatMode += _uiButton.Refresh;
    }

    public override void Click()
    {
        base.Click();
        // Runs after base.Click, which forwards to the button's click.
        BasicManager<EconomyManager>.instance.ReceivePlasma(1, null);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (BasicManager<CheatManager>.IsInstanceValid) BasicManager<CheatManager>.instance.ToggledCheatMode -= _uiButton.Refresh;
    }
}
