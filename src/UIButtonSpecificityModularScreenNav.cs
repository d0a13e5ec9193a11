/*
 * Shared logic for the modular screen's previous/next buttons. They are visible and interactable
 * when a run exists with more than one character and the game UI is not hidden. Their normal color
 * becomes the pressed color while a tutorial join is waiting for the player to switch racks, or
 * while a player character has the turn but something else is focused. Otherwise it is
 * colorRegular. Subscriptions are added in OnEnable and removed in OnDisable. Leaving a button
 * during a module reposition arms the operation, so entering a nav button switches screens.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class UIButtonSpecificityModularScreenNav : UIButtonSpecificity, IPointerExitHandler
{
    public TextMeshProUGUI display;
    public Color colorRegular;
    
    /// <summary>
    /// Returns null when there is no valid run manager or no current run.
    /// </summary>
    protected PlayerSquad PlayerSquad
    {
        get
        {
            if (BasicManager<RunManager>.IsInstanceValid && BasicManager<RunManager>.instance.currentRun != null)
            {
                return BasicManager<RunManager>.instance.currentRun.playerSquad;
            }
            else
            {
                return null;
            }
        }
    }

    public override bool IsVisible()
    {
        // Example: a squad with one character hides the buttons. With two, they show unless the
        // game UI is hidden.
        return BasicManager<RunManager>.IsInstanceValid
               && BasicManager<RunManager>.instance.currentRun
               && BasicManager<RunManager>.instance.currentRun.playerSquad.Characters().Count > 1
               && !BasicManager<Game>.instance.IsUserInterfaceHidden;
    }

    /// <summary>
    /// IsVisible is virtual, so the subclass overrides decide interactability as well.
    /// </summary>
    public override bool IsInteractable()
    {
        return IsVisible();
    }

    protected bool IsBright()
    {
        // Either condition is enough to brighten the button, whether or not it is interactable.
        return IsHighlightedInTutorial() 
               || IsNotFocusingCurrentCombatant();
    }

    protected bool IsHighlightedInTutorial()
    {
        // The button is highlighted while the current level sequence is a happening whose
        // specificity is the join type tested here, and only until that join records a change
        // between racks.
        if (BasicManager<TutorialManager>.IsInstanceValid && BasicManager<SequenceQueue>.instance.CurrentLevelSequence is LevelSequenceHappening happeningSequence
            && happeningSequence.Happening && happeningSequence.Happening.specificity is HappeningSpecificitySlopperJacksonJoin join)
        {
            return !join.HasChangedBetweenRacks;
        }
        return false;
    }
    
    public bool IsNotFocusingCurrentCombatant()
    {
        // Example: it is player character A's turn and the screen focuses B, so this is true.
        // Focusing A, or an enemy holding the turn, gives false.
        return BasicManager<BattleManager>.IsInstanceValid && BasicManager<BattleManager>.instance.CurrentBattle
               && BasicManager<BattleManager>.instance.CurrentBattle.TurnSystem.CurrentTurn &&
               BasicManager<BattleManager>.instance.CurrentBattle.TurnSystem.CurrentTurn.Combatant is PlayerCharacter
               && ModularScreen.instance.focusConfig.Focusing !=
               BasicManager<BattleManager>.instance.CurrentBattle.TurnSystem.CurrentTurn.Combatant;
    }

    protected void OnEnable()
    {
        if (BasicManager<RunManager>.IsInstanceValid && BasicManager<RunManager>.instance.currentRun)
        {
            // Squad composition is followed only if a run exists when the button is enabled.
            BasicManager<RunManager>.instance.currentRun.playerSquad.CompositionChanged += _uiButton.Refresh;
        }

        BasicManager<Game>.instance.UserInterfaceVisibilityChanged += _uiButton.RefreshVisibility;
        ModularScreen.instance.focusConfig.FocusChanged += _uiButton.Refresh;
        ModularScreen.instance.focusConfig.FocusChanged += RefreshColor;
        BasicManager<SequenceQueue>.instance.LevelSequenceChanged.AddListener(OnLevelSequenceChanged);
        
        if (BasicManager<BattleManager>.IsInstanceValid)
        {
            BasicManager<BattleManager>.instance.BattleChanged.AddListener(RefreshColor);
            BasicManager<BattleManager>.instance.CurrentTurnChanged.AddListener(RefreshColor);
        }

        if (BasicManager<TutorialManager>.IsInstanceValid)
        {
            BasicManager<TutorialManager>.instance.tutorialChanged.AddListener(RefreshColor);
            BasicManager<TutorialManager>.instance.tutorialChanged.AddListener(_uiButton.RefreshVisibility);
        }

        // Initial refresh, since every hook above fires only on later changes.
        _uiButton.Refresh();
        RefreshColor();
    }

    private void OnLevelSequenceChanged(LevelSequence oldSequence, LevelSequence newSequence)
    {
        RefreshColor();
    }

    protected void RefreshColor()
    {
        if (IsBright())
        {
            // Unity's ColorBlock is a struct, so the copy is edited and assigned back. Here the
            // pressed color becomes the normal color.
            var colors = _uiButton.button.colors;
            colors.normalColor = colors.pressedColor;
            _uiButton.button.colors = colors;
        }
        else
        {
            var colors = _uiButton.button.colors;
            colors.normalColor = colorRegular;
            _uiButton.button.colors = colors;
        }
    }
    
    public void OnPointerExit(PointerEventData eventData)
    {
        // This only arms the flag; the subclasses' OnPointerEnter consumes it and switches focus.
        if (ModularScreen.instance.repositionController.CurrentRepositionOperation != null)
        {
            ModularScreen.instance.repositionController.CurrentRepositionOperation.switchScreensOnPointerEnterNavButton = true;
        }
    }

    protected void UnregisterRunEvents()
    {
    }

    protected void OnDisable()
    {
        if (BasicManager<RunManager>.IsInstanceValid && BasicManager<RunManager>.instance.currentRun && BasicManager<RunManager>.instance.currentRun.playerSquad)
        {
            // PlayerSquad is read only after the checks above confirm that a run and squad exist.
            PlayerSquad.CompositionChanged -= _uiButton.Refresh;
        }
        if (BasicManager<Game>.IsInstanceValid)
        {
            BasicManager<Game>.instance.UserInterfaceVisibilityChanged -= _uiButton.RefreshVisibility;
        }
        if (ModularScreen.instance)
        {
            ModularScreen.instance.focusConfig.FocusChanged -= _uiButton.Refresh;
            ModularScreen.instance.focusConfig.FocusChanged -= RefreshColor;
        }
        if (BasicManager<SequenceQueue>.IsInstanceValid)
        {
            BasicManager<SequenceQueue>.instance.LevelSequenceChanged.RemoveListener(OnLevelSequenceChanged);
        }
        if (BasicManager<BattleManager>.IsInstanceValid)
        {
            BasicManager<BattleManager>.instance.BattleChanged.RemoveListener(RefreshColor);
            BasicManager<BattleManager>.instance.CurrentTurnChanged.RemoveListener(RefreshColor);
        }

        if (BasicManager<TutorialManager>.IsInstanceValid)
        {
            BasicManager<TutorialManager>.instance.tutorialChanged.RemoveListener(RefreshColor);
            BasicManager<TutorialManager>.instance.tutorialChanged.RemoveListener(_uiButton.RefreshVisibility);
        }
    }
}
