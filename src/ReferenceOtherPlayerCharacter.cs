/*
 * Picks a player character other than the one resolved from playerCharacterReference. When that
 * fails, it falls back to a random player character from the current run's player squad. The
 * referenced character must belong to that squad; the first PlayerCharacter in squad order that
 * differs from it is returned. Projected resolution is the same as actual resolution.
 */
using System.Collections.Generic;
using ASL;
using System.Linq;
using UnityEngine;

public class ReferenceOtherPlayerCharacter : Basic, IObjectReference
{
    public Basic playerCharacterReference; //is excluded 

    /// <summary>
    /// Holds the last resolved character. It is overwritten, possibly with null, on every
    /// GetReference call while playerCharacterReference is set.
    /// </summary>
    [SerializeField] private IHasSquad _lastReferencedPlayerCharacter;
    
    
    public Basic GetProjectedReference(AbilityInstruction instruction, BasicSequence sequence)
    {
        return GetReference(sequence);
    }

    public Basic GetReference(BasicSequence sequence)
    {
        if (!playerCharacterReference)
        {
            Debug.LogWarning("[ReferenceOtherPlayerCharacter] No playerCharacterReference. Return random target",
                this);
            // Keeps only PlayerCharacter entries from the run's player squad before picking one at
            // random.
            List<Character> playerCharacters = BasicManager<RunManager>.instance.currentRun.playerSquad.Characters().Where(x => x is PlayerCharacter).ToList();
            
            return playerCharacters.RandomElement();
        }

        // The null-conditional gives null for a reference that is not an IObjectReference, which
        // leads to the random fallback.
        _lastReferencedPlayerCharacter =
            (playerCharacterReference as IObjectReference)?.GetReference(sequence) as IHasSquad;
        // Example: with squad [A, B, C] and A referenced, B is returned. With only A in the squad,
        // FirstOrDefault yields null.
        if (_lastReferencedPlayerCharacter != null &&
            _lastReferencedPlayerCharacter.Squad == BasicManager<RunManager>.instance.currentRun.playerSquad)
            return _lastReferencedPlayerCharacter.Squad.Characters().Where(x => x is PlayerCharacter)
                .Cast<IHasSquad>()
                .FirstOrDefault(x => x != _lastReferencedPlayerCharacter) as Basic;

        Debug.LogWarning("[ReferenceOtherPlayerCharacter] No playerCharacterReference. Return random target", this);
        // Random fallback, so each call may return a different character.
        return BasicManager<RunManager>.instance.currentRun.playerSquad.Characters()
            .Where(x => x is PlayerCharacter).ToList().RandomElement();
    }

    public List<Basic> GetTargets(BasicSequence sequence)
    {
         // GetReference runs twice, so in the random fallback the null test and the returned
         // character come from separate picks.
         if (GetReference(sequence) != null) return new List<Basic> { GetReference(sequence) };
        return new List<Basic>();
    }
    
    
}
