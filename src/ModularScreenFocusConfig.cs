/*
 * Tracks which combatant the modular screen is focused on and moves that focus. Requests go
 * through Focus, which ignores null or the current target and applies the change only when asked
 * to skip the timer or the screen's interaction timer has passed its threshold. Helpers pick the
 * player character on its turn or a neighbour, map modules to their combatant, and move focus to
 * the next player character when a focused enemy dies. FocusChanged fires only when the focus
 * really changes.
 */
using System.Collections;
using System.Collections.Generic;
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.Serialization;
using System.Linq;

public class ModularScreenFocusConfig : MonoBehaviour
{
    /// <summary>
    /// Candidates for focus; the player-character helpers filter this list.
    /// </summary>
    public List<ICombatant> combatantsToFocus = new List<ICombatant>();

    /// <summary>
    /// Stored as Basic so it can be serialized; the Focusing property casts it to ICombatant.
    /// </summary>
    [FormerlySerializedAs("focusing")]
    [SerializeField]
    protected Basic _focusing = null;


    public IEnumerable<ICombatant> PlayerCharacters()
    {
        return combatantsToFocus.Where(x => x is PlayerCharacter);
    }

    public ICombatant Focusing
    {
        get { return _focusing as ICombatant; }
        set
        {
            // Compares as Basic, so setting the same object again raises no event.
            if (_focusing != value as Basic)
            {
                _focusing = value as Basic;

                // Fire Event
                FocusChanged.Invoke();
            }
        }
    }

    public event System.Action FocusChanged;


    public bool IsFocusingPlayerCharacter => Focusing is PlayerCharacter;
    
    /// <summary>
    /// Returns the last player character when the first is focused, and the first otherwise. With
    /// [A, B, C] and B focused it gives A, and with no player characters it gives null.
    /// </summary>
    ICombatant PreviousPlayerCharacter {
        get
        {
            if (PlayerCharacters().Count() == 0)
            {
                return null;
            }
            if (Focusing == PlayerCharacters().First())
            {
                return PlayerCharacters().Last();
            }
            return PlayerCharacters().First();
        }
    }

    /// <summary>
    /// Mirror of the above: the first when the last is focused, and the last otherwise. With [A, B,
    /// C] and B focused it gives C.
    /// </summary>
    ICombatant NextPlayerCharacter {
        get
        {
            if (PlayerCharacters().Count() == 0)
            {
                return null;
            }
            if (Focusing == PlayerCharacters().Last())
            {
                return PlayerCharacters().First();
            }
            return PlayerCharacters().Last();
        }
    }

    public void FocusPreviousPlayerCharacter(bool ignoreTimer = false)
    {
        Focus(PreviousPlayerCharacter, ignoreTimer);
    }

    /// <summary>
    /// Prefers the first player character whose turn system is on the go, otherwise moves to the
    /// next one.
    /// </summary>
    public void FocusActiveOrNextPlayerCharacter(bool ignoreTimer = false)
    {
        ICombatant active = PlayerCharacters().FirstOrDefault( x => x.TurnSystem.IsOnTheGo);
        if(active != null)
        {
            Focus(active, ignoreTimer);
        }
        else
        {
            FocusNextPlayerCharacter(ignoreTimer);
        }
    }

    public void FocusNextPlayerCharacter(bool ignoreTimer = false)
    {
        Focus(NextPlayerCharacter, ignoreTimer);
    }

    /// <summary>
    /// A module needs a combatant even when it sits in a backpack. Backpack modules focus the run's
    /// first player character.
    /// </summary>
    public void Focus(Module module, bool ignoreTimer = false)
    {
        if(module != null && module.Combatant != null)
        {
            if (module.Owner() is Backpack)
            {
                Focus((ICombatant)BasicManager<RunManager>.instance.currentRun.playerSquad.PlayerCharacters().First(), ignoreTimer);
            }
            else
            {
                Focus(module.Combatant, ignoreTimer);
            }
        }
    }

    /// <summary>
    /// Listens for combatant deaths; OnDestroy removes the listener.
    /// </summary>
    public void Start()
    {
        BasicManager<HookManager>.instance.afterCombatantDeath.AddListener(OnCharacterDeath);
    }

    public void OnCharacterDeath(ActionElementSequenceCharacterDeath deathSequence)
    {
        // Only the death of the focused enemy moves focus. That move still respects the timer, so
        // it can be dropped.
        if (Focusing == (deathSequence.IHasHPConfig as ICombatant) && Focusing is Enemy)
        {
            FocusNextPlayerCharacter();
        }
    }


    public void Focus(ICombatant combatantToFocus, bool ignoreTimer = false)
    {
        if (combatantToFocus != null && Focusing != combatantToFocus)
        {
            // A request before the interaction timer's threshold is dropped, not queued.
            if (ignoreTimer || ModularScreen.instance.InteractionTimer.IsOverTimingThreshold)
            {
                Focusing = combatantToFocus;
            }
        }
    }

    public void OnDestroy()
    {
        // Checks that the hook manager still exists, since it may be destroyed first during
        // teardown.
        if(BasicManager<HookManager>.IsInstanceValid)
        {
            BasicManager<HookManager>.instance.afterCombatantDeath.RemoveListener(OnCharacterDeath);
        }
        
    }
}
