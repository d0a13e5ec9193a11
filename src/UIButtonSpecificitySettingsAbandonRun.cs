/*
 * Enables the abandon-run settings button only while a player character's ability choice is still
 * open during battle, and abandons the current run when clicked. Interactivity is refreshed on run
 * phase changes and ability query changes.
 */
using UnityEngine;

public class UIButtonSpecificitySettingsAbandonRun : UIButtonSpecificity
{
    public override bool IsInteractable()
    {
        if (BasicManager<BattleManager>.instance.CurrentBattle)
        {
            // Matches only a QueryAbilitySequence whose HasSelected is false and whose Combatant
            // is a PlayerCharacter. Another combatant's query, or a choice already made, disables
            // the button.
            if (BasicManager<SequenceQueue>.instance.CurrentSequence is QueryAbilitySequence
                    {
                        HasSelected: false,
                        Combatant: PlayerCharacter
                    } &&
                BasicManager<RunManager>.instance.currentRun)
            {
                // Even when all of that holds, the after-run phase keeps the button disabled.
                return !(BasicManager<Game>.instance.GamePhase == GamePhase.afterRun);
            }
        }
        return false;
    }

    public override void Start()
    {
        base.Start();
        BasicManager<RunManager>.instance.RunPhaseChanged.AddListener(_uiButton.RefreshInteractivity);
        BasicManager<SequenceQueue>.instance.AbilityQueryChanged.AddListener(_uiButton.RefreshInteractivity);
    }

    public override void Click()
    {
        base.Click();
        BasicManager<RunManager>.instance.AbandonRun();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (BasicManager<RunManager>.IsInstanceValid)
        {
            BasicManager<RunManager>.instance.RunPhaseChanged.RemoveListener(_uiButton.RefreshInteractivity);
        }

        if (BasicManager<SequenceQueue>.IsInstanceValid)
        {
            BasicManager<SequenceQueue>.instance.AbilityQueryChanged.RemoveListener(_uiButton.RefreshInteractivity);
        }
    }
}
