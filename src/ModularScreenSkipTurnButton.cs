/// <summary>
/// Skip-turn button on a player character's rack. It is visible when the base allows and the user
/// interface is not hidden, and interactable only while an unanswered ability query is open and the
/// rack owner's turn system reports IsOnTheGo. Clicking answers the ability query with null.
/// </summary>
public class ModularScreenSkipTurnButton : UIButtonSpecificity
{
    public ModuleRackPhysicalRepresentationPlayerCharacter moduleRackPhysicalRepresentationPlayerCharacter;

    /// <summary>
    /// The rack comes from the linked physical representation, whose owner must be an ICombatant
    /// for IsInteractable to work.
    /// </summary>
    public ModuleRack Rack => moduleRackPhysicalRepresentationPlayerCharacter.ModuleRack;

    public override bool IsVisible()
    {
        if (base.IsVisible())
        {
            return !BasicManager<Game>.instance.IsUserInterfaceHidden;
        }
        return false;
    }

    public override bool IsInteractable()
    {
        if (BasicManager<SequenceQueue>.instance.CurrentSequence is QueryAbilitySequence queryAbilitySequence && !queryAbilitySequence.HasSelected && (Rack.Owner as ICombatant).TurnSystem.IsOnTheGo)
        {
            return IsVisible();
        }
        return false;
    }

    public override void Start()
    {
        base.Start();
        BasicManager<Game>.instance.UserInterfaceVisibilityChanged += _uiButton.RefreshVisibility;
        // Refreshes once so the initial state is right before any event fires; later
        // ability-query, battle and turn changes refresh it again.
        _uiButton.Refresh();
        BasicManager<SequenceQueue>.instance.AbilityQueryChanged.AddListener(_uiButton.Refresh);
        BasicManager<BattleManager>.instance.BattleChanged.AddListener(_uiButton.Refresh);
        BasicManager<BattleManager>.instance.CurrentTurnChanged.AddListener(_uiButton.Refresh);
    }

    public override void Click()
    {
        base.Click();
        (BasicManager<SequenceQueue>.instance.CurrentSequence as QueryAbilitySequence).Select(null);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (BasicManager<Game>.IsInstanceValid)
        {
            BasicManager<Game>.instance.UserInterfaceVisibilityChanged -= _uiButton.RefreshVisibility;
        }
        if (BasicManager<SequenceQueue>.IsInstanceValid)
        {
            BasicManager<SequenceQueue>.instance.AbilityQueryChanged.RemoveListener(_uiButton.Refresh);
        }
        if (BasicManager<BattleManager>.IsInstanceValid)
        {
            BasicManager<BattleManager>.instance.BattleChanged.RemoveListener(_uiButton.Refresh);
            BasicManager<BattleManager>.instance.CurrentTurnChanged.RemoveListener(_uiButton.Refresh);
        }
    }
}
