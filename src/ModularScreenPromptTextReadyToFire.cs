/// <summary>
/// Shows the ready-to-fire prompt when, during the battle phase of a run, an ability query awaits a
/// choice from the current-turn combatant that the modular screen is focused on, and no tutorial
/// window is open. Run phase, ability query and focus changes refresh it directly; tutorial changes
/// are listened to per run, added on run start and removed on run end.
/// </summary>
public class ModularScreenPromptTextReadyToFire : LocalizedDisplay
{
    public override bool IsVisible()
    {
        if ((bool)BasicManager<RunManager>.instance.currentRun && BasicManager<RunManager>.instance.currentRun.RunPhase == RunPhase.battle && BasicManager<BattleManager>.instance.CurrentBattleSequence != null && BasicManager<SequenceQueue>.instance.CurrentSequence is QueryAbilitySequence queryAbilitySequence && !queryAbilitySequence.HasSelected && (bool)BasicManager<BattleManager>.instance.CurrentTurn() && ModularScreen.instance.focusConfig.Focusing == BasicManager<BattleManager>.instance.CurrentTurn().Combatant)
        {
            // Without a TutorialManager the tutorial condition is treated as met.
            if (BasicManager<TutorialManager>.IsInstanceValid)
            {
                return !BasicManager<TutorialManager>.instance.IsTutorialWindowOpen();
            }
            return true;
        }
        return false;
    }

    public override void Start()
    {
        base.Start();
        // RegisterEvents and UnregisterEvents run from these run events, not from Start itself.
        BasicManager<RunManager>.instance.runStarted.AddListener(RegisterEvents);
        BasicManager<RunManager>.instance.runEnded.AddListener(UnregisterEvents);
        BasicManager<RunManager>.instance.RunPhaseChanged.AddListener(RefreshVisibility);
        BasicManager<SequenceQueue>.instance.AbilityQueryChanged.AddListener(RefreshVisibility);
        ModularScreen.instance.focusConfig.FocusChanged += RefreshVisibility;
    }

    protected void RegisterEvents()
    {
        if (BasicManager<TutorialManager>.IsInstanceValid)
        {
            BasicManager<TutorialManager>.instance.tutorialChanged.AddListener(RefreshVisibility);
        }
    }

    /// <summary>
    /// Paired with RegisterEvents on run end so the tutorial listener does not outlive the run.
    /// </summary>
    protected void UnregisterEvents()
    {
        if (BasicManager<TutorialManager>.IsInstanceValid)
        {
            BasicManager<TutorialManager>.instance.tutorialChanged.RemoveListener(RefreshVisibility);
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (BasicManager<RunManager>.IsInstanceValid)
        {
            BasicManager<RunManager>.instance.runStarted.RemoveListener(RegisterEvents);
            BasicManager<RunManager>.instance.runEnded.RemoveListener(UnregisterEvents);
            BasicManager<RunManager>.instance.RunPhaseChanged.RemoveListener(RefreshVisibility);
        }
        if (BasicManager<SequenceQueue>.IsInstanceValid)
        {
            BasicManager<SequenceQueue>.instance.AbilityQueryChanged.RemoveListener(RefreshVisibility);
        }
        ModularScreen.instance.focusConfig.FocusChanged -= RefreshVisibility;
    }
}
