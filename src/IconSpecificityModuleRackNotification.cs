/// <summary>
/// Shows a module-rack notification icon while an ability query is waiting for a choice during a
/// battle and the combatant whose turn it is is not the one the modular screen is focusing.
/// Visibility is recomputed whenever the ability query or the focus changes, through listeners
/// added in Start and removed in OnDestroy.
/// </summary>
public class IconSpecificityModuleRackNotification : IconSpecificity
{
    public override bool IsVisible
    {
        get
        {
            if (BasicManager<BattleManager>.instance.CurrentBattleSequence != null && BasicManager<SequenceQueue>.instance.CurrentSequence != null)
            {
                QueryAbilitySequence queryAbilitySequence = BasicManager<SequenceQueue>.instance.CurrentSequence as QueryAbilitySequence;
                if (queryAbilitySequence != null)
                {
                    if (!queryAbilitySequence.HasSelected && BasicManager<BattleManager>.instance.CurrentTurn() != null)
                    {
                        // True means the player is looking at another rack while the acting
                        // combatant still has to choose.
                        return BasicManager<BattleManager>.instance.CurrentTurn().Combatant != ModularScreen.instance.focusConfig.Focusing;
                    }
                }
            }
            return false;
        }
    }

    public override void Start()
    {
        base.Start();
        BasicManager<SequenceQueue>.instance.AbilityQueryChanged.AddListener(_icon.RefreshVisibility);
        ModularScreen.instance.focusConfig.FocusChanged += _icon.RefreshVisibility;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (BasicManager<SequenceQueue>.IsInstanceValid)
        {
            BasicManager<SequenceQueue>.instance.AbilityQueryChanged.RemoveListener(_icon.RefreshVisibility);
        }
        ModularScreen.instance.focusConfig.FocusChanged -= _icon.RefreshVisibility;
    }
}
