/// <summary>
/// Cheat button that kills all enemies of the current battle sequence. It is visible and clickable
/// only when the base specificity is visible, cheat mode is on, and the current sequence is a
/// QueryAbilitySequence for a PlayerCharacter that has not selected yet; any other sequence hides
/// it. Refresh is called at Start and whenever cheat mode toggles, the battle changes or the
/// ability query changes. Click starts the KillAllEnemies coroutine on this component and then
/// hides the button.
/// </summary>
public class UIButtonSpecificityCheatWinBattle : UIButtonSpecificity
{
    public override bool IsVisible()
    {
        if (!base.IsVisible())
        {return false;}

        if (BasicManager<CheatManager>.instance.CheatMode == false)
        {return false;}
        
        QueryAbilitySequence _queryAbilitySequence = BasicManager<SequenceQueue>.instance.CurrentSequence as QueryAbilitySequence;
        if (_queryAbilitySequence != null)
        {
            if (_queryAbilitySequence.HasSelected)
            {return false;}

            return _queryAbilitySequence.Combatant is PlayerCharacter;
        }
        
        return false;
    }
    
    public override bool IsInteractable()
    {
        return IsVisible();
    }
    
    public override void Start()
    {
        base.Start();
        _uiButton.Refresh();
        BasicManager<CheatManager>.instance.ToggledCheatMode += _uiButton.Refresh;
        BasicManager<BattleManager>.instance.BattleChanged.AddListener(_uiButton.Refresh);
        BasicManager<SequenceQueue>.instance.AbilityQueryChanged.AddListener(_uiButton.Refresh);
    }
    
    public override void Click()
    {
        base.Click();
        StartCoroutine(BasicManager<BattleManager>.instance.CurrentBattleSequence.KillAllEnemies());
        _uiButton.Hide();
    }
    
    public override void OnDestroy()
    {
        base.OnDestroy();
        if (BasicManager<CheatManager>.IsInstanceValid)
        {BasicManager<CheatManager>.instance.ToggledCheatMode -= _uiButton.Refresh;}
        if (BasicManager<BattleManager>.IsInstanceValid)
        {BasicManager<BattleManager>.instance.BattleChanged.RemoveListener(_uiButton.Refresh);}
        if (BasicManager<SequenceQueue>.IsInstanceValid)
        {BasicManager<SequenceQueue>.instance.AbilityQueryChanged.RemoveListener(_uiButton.Refresh);}
    }
}
