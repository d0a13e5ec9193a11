/*
 * Asset describing a progression cycle: which characters it has and how many successful runs
 * unlock its next step.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "GameCycleData", menuName = "Zaltavel Computergrafik/Progression/Game Cycle Data")]
public class GameCycleData : ScriptableObject
{
    public int ID;
    public List<PlayerCharacterConfiguration> UnlockedCharacters = new List<PlayerCharacterConfiguration>();
    public PlayerCharacterConfiguration newlyUnlockedCharacter;
    public PlayerCharacterConfiguration characterToUnlock;
    public float SuccessfulRunsToUnlock;
    public bool IsSecondActAvailable;

    public int GetPointsToUnlock(int successfulRunPointEquivalent)
    {
        // Multiplies runs by points per run and rounds. For example, at 10 points per run, 2.25
        // runs gives 22.5, which Mathf.RoundToInt rounds to the even 22.
        return Mathf.RoundToInt((SuccessfulRunsToUnlock * successfulRunPointEquivalent));
    }
}
