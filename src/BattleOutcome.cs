/*
 * Battle result states, from waiting through ongoing to won or lost.
 */
using System;
using UnityEngine;

[Serializable]
public enum BattleOutcome
{
    waiting, ongoing, won, lost
}
