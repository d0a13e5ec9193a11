/*
 * Whether a battle's phase is unset, during the battle or after it.
 */
using UnityEngine;
using UnityEngine.Events;

public enum BattlePhase
{
    unset,
    duringBattle,
    afterBattle
}
