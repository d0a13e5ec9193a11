/*
 * Moves the modular screen's focus to whatever the sequence's target stands for, after the
 * condition check and delay. Modules and combatants are focused directly. A module rack is focused
 * through its owner: a combatant owner is focused itself, and a backpack owner redirects focus to
 * the first player character of the current run's squad. _ignoreTimer is passed unchanged to every
 * Focus call.
 */
using System.Linq;
using UnityEngine;
using System.Collections;

public class AnimationCommandFocusObject : AnimationCommand
{
    [SerializeField] bool _ignoreTimer = false;

    /// <summary>
    /// Read through the screen singleton on each access, so it reflects whichever focus config the
    /// modular screen holds at that moment.
    /// </summary>
    private ModularScreenFocusConfig FocusConfig => ModularScreen.instance.focusConfig;

    public override IEnumerator Execute(BasicSequence sequence)
    {
        if (!conditionConfig.Met(sequence))
        {
            yield break;
        }

        if (delay > 0)
        {
            yield return BasicManager<TimingManager>.instance.WaitForSeconds(delay);
        }

        Behaviour target = GetReference(sequence);

        if (!target)
        {
            sequence.LogLine("[AnimationCommandFocusObject] No target found for " + sequence.name, LogType.status);
            yield break;
        }

        switch (target)
        {
            case Module module:
                FocusConfig.Focus(module, _ignoreTimer);
                break;
            case ICombatant combatant:
                FocusConfig.Focus(combatant, _ignoreTimer);
                break;
            case ModuleRack rack:
                // A rack owned by anything other than a backpack or a combatant is logged as an
                // illegal target, and nothing is focused.
                switch (rack.Owner)
                {
                    case Backpack backpack:
                        if (FocusConfig.Focusing is not PlayerCharacter) //to not overwrite the UI if you're focusing on a character
                        {
                            // The squad must hold at least one player character here, because
                            // First has no fallback for an empty sequence.
                            FocusConfig.Focus(BasicManager<RunManager>.instance.currentRun.playerSquad.PlayerCharacters().First(), _ignoreTimer); //focus on the first player character
                        }
                        break;
                    case ICombatant combatant2:
                        FocusConfig.Focus(combatant2, _ignoreTimer);
                        break;
                    default:
                        Debug.LogError("[AnimationCommandFocusObject] Illegal target type", this);
                        break;
                }
                break;
            default:
                Debug.LogError("[AnimationCommandFocusObject] Illegal target type", this);
                break;
        }
    }
}
