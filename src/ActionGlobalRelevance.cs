/*
 * Serializable flags, editable inline on an Action, that mark global damage, deceleration and
 * healing by combatant group, plus plasma dissipation. HasAnyFlag is true when at least one of the
 * thirteen flags is set; when all are false the action has no global relevance.
 */
using System;

[Serializable]
public class ActionGlobalRelevance
{
    public bool damageAllCombatants;
    public bool damagePlayerCharacters;
    public bool damageMonsters;
    public bool damageRivals;
    public bool decelerateAllCombatants;
    public bool deceleratePlayerCharacters;
    public bool decelerateMonsters;
    public bool decelerateRivals;
    public bool healAllCombatants;
    public bool healPlayerCharacters;
    public bool healMonsters;
    public bool healRivals;
    public bool dissipatePlasma;

    public bool HasAnyFlag()
    {
        return damageAllCombatants || damagePlayerCharacters || damageMonsters || damageRivals
               || decelerateAllCombatants || deceleratePlayerCharacters || decelerateMonsters || decelerateRivals
               || healAllCombatants || healPlayerCharacters || healMonsters || healRivals
               || dissipatePlasma;
    }
}
