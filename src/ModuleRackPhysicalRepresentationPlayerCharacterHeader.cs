/*
 * Toggles two health buttons on a player character's rack header. Heal shows while the character
 * is alive and revive while it is dead. Both share the rest of their conditions: no loot selection
 * sequence is current, and either the current level allows healing or the run is in camp phase.
 * Start hooks one refresh method to run phase, sequence, level sequence, screen layout and the
 * character's death-state events, then refreshes once. OnDestroy removes each hook after checking
 * that its manager is still valid. The header itself also hides while the game UI is hidden.
 */
using UnityEngine;

public class ModuleRackPhysicalRepresentationPlayerCharacterHeader : UIElement
{
    [SerializeField] private ModuleRackPhysicalRepresentationPlayerCharacter _moduleRackPhysicalRepresentation;
    [SerializeField] private UIButton _heal1HPButton;
    [SerializeField] private UIButton _reviveButton;
    
    /// <summary>
    /// HP state is reached through the linked rack view's player character, so that field must be
    /// assigned.
    /// </summary>
    private HPConfig HPConfig => _moduleRackPhysicalRepresentation.PlayerCharacter.HPConfig;

    /// <summary>
    /// Each link is tested in order, so a missing queue, level sequence or level yields false
    /// before Content.AllowsHealing is read.
    /// </summary>
    private bool DoesCurrentLevelAllowHealing =>
        BasicManager<SequenceQueue>.IsInstanceValid 
        && BasicManager<SequenceQueue>.instance.CurrentLevelSequence 
        && BasicManager<SequenceQueue>.instance.CurrentLevelSequence.Level
        && BasicManager<SequenceQueue>.instance.CurrentLevelSequence.Level.Content.AllowsHealing;

    /// <summary>
    /// Example: an alive character during camp phase, with no loot selection running, gets a
    /// visible heal button even if the current level disallows healing.
    /// </summary>
    private bool IsHealButtonVisible 
        => HPConfig != null 
           && !HPConfig.IsDead 
           && BasicManager<SequenceQueue>.IsInstanceValid 
           && !(BasicManager<SequenceQueue>.instance.CurrentSequence is LootSelectionSequence) 
           && (
               DoesCurrentLevelAllowHealing 
               || (
                   BasicManager<RunManager>.IsInstanceValid 
                   && BasicManager<RunManager>.instance.currentRun 
                   && BasicManager<RunManager>.instance.currentRun.RunPhase == RunPhase.camp
               )
           );
    
    /// <summary>
    /// This matches the heal condition except that IsDead must be true, so at most one of the two
    /// buttons is active at a time.
    /// </summary>
    private bool IsReviveButtonVisible 
        => HPConfig != null 
           && HPConfig.IsDead 
           && BasicManager<SequenceQueue>.IsInstanceValid
           && !(BasicManager<SequenceQueue>.instance.CurrentSequence is LootSelectionSequence) 
           && (
               DoesCurrentLevelAllowHealing 
               || (
                   BasicManager<RunManager>.IsInstanceValid 
                   && BasicManager<RunManager>.instance.currentRun 
                   && BasicManager<RunManager>.instance.currentRun.RunPhase == RunPhase.camp
               )
           );
    
    public override bool IsVisible()
    {
        // RefreshVisibility is subscribed to UI visibility changes in Start, so toggling the game
        // UI re-runs this check.
        return base.IsVisible() && !BasicManager<Game>.instance.IsUserInterfaceHidden;
    }

    public override void Start()
    {
        base.Start();
        
        BasicManager<Game>.instance.UserInterfaceVisibilityChanged += RefreshVisibility;
        BasicManager<RunManager>.instance.RunPhaseChanged.AddListener(RefreshHealthButtonActivation);
        BasicManager<SequenceQueue>.instance.SequenceChanged.AddListener(RefreshHealthButtonActivation);
        BasicManager<SequenceQueue>.instance.LevelSequenceChanged.AddListener(OnLevelSequenceChanged);
        BasicManager<ScreenManager>.instance.screenLayoutChanged.AddListener(RefreshHealthButtonActivation);
        
        // A death or revival swaps which of the two buttons is shown.
        HPConfig.DeathStateChanged += RefreshHealthButtonActivation;

        RefreshHealthButtonActivation();
    }

    /// <summary>
    /// Adapts the two-argument level sequence event to the parameterless refresh; both sequences
    /// are ignored.
    /// </summary>
    private void OnLevelSequenceChanged(LevelSequence oldSequence, LevelSequence newSequence)
    {
        RefreshHealthButtonActivation();
    }

    private void RefreshHealthButtonActivation()
    {
        _heal1HPButton.gameObject.SetActive(IsHealButtonVisible);
        _reviveButton.gameObject.SetActive(IsReviveButtonVisible);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        if (BasicManager<Game>.IsInstanceValid)
        {
            BasicManager<Game>.instance.UserInterfaceVisibilityChanged -= RefreshVisibility;
        }
        
        if (BasicManager<RunManager>.IsInstanceValid)
        {
            BasicManager<RunManager>.instance.RunPhaseChanged.RemoveListener(RefreshHealthButtonActivation);
        }

        if (BasicManager<ScreenManager>.IsInstanceValid)
        {
            BasicManager<ScreenManager>.instance.screenLayoutChanged.RemoveListener(RefreshHealthButtonActivation);
        }

        if (BasicManager<SequenceQueue>.IsInstanceValid)
        {
            BasicManager<SequenceQueue>.instance.SequenceChanged.RemoveListener(RefreshHealthButtonActivation);
            BasicManager<SequenceQueue>.instance.LevelSequenceChanged.RemoveListener(OnLevelSequenceChanged);
        }

        // Death-state listening is removed only when HPConfig evaluates true at destroy time.
        if (HPConfig)
        {
            HPConfig.DeathStateChanged -= RefreshHealthButtonActivation;
        }
    }
}
