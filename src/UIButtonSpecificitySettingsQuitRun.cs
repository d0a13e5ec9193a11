/// <summary>
/// Exits the current run from the settings menu. The button is usable only when the base rule
/// allows it, a savegame manager exists and saving is not temporarily illegal. Interactivity
/// refreshes when saving legality changes. The listener is attached in Start and removed in
/// OnDestroy only when the manager exists, and a click does nothing without a run manager.
/// </summary>
public class UIButtonSpecificitySettingsQuitRun : UIButtonSpecificity
{
    public override bool IsInteractable()
        => base.IsInteractable()
           && BasicManager<SavegameManager>.IsInstanceValid
           && !BasicManager<SavegameManager>.instance.IsSavingTemporarilyIllegal;

    public override void Start()
    {
        base.Start();

        if (BasicManager<SavegameManager>.IsInstanceValid)
        {
            BasicManager<SavegameManager>.instance.SavingLegalityChanged.AddListener(_uiButton.RefreshInteractivity);
        }
    }


    public override void Click()
    {
        base.Click();
        if (BasicManager<RunManager>.IsInstanceValid)
        {
            BasicManager<RunManager>.instance.ExitRun();
        }
    }
    
    public override void OnDestroy()
    {
        base.OnDestroy();
        if (BasicManager<SavegameManager>.IsInstanceValid)
        {
            BasicManager<SavegameManager>.instance.SavingLegalityChanged.RemoveListener(_uiButton.RefreshInteractivity);
        }
    }
}
