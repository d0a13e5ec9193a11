/*
 * Editor-created difficulty asset. It holds a description, the starting difficulty and its growth
 * per chapter, static battle rating and storm modifiers, a score multiplier, and whether revives
 * are allowed on loot. Enemy ranks these assets by their position in DifficultyManager's list.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "DifficultyConfiguration", menuName = "BrataVia/Game/Difficulty Configuration")]
public class DifficultyConfiguration : ScriptableObject
{
    public DifficultySettingDescription description;

    [Header("Difficulty Growth")]
    public int baseStartingDifficulty;
    public float baseDifficultyGrowthPerChapter;
    
    [Header("Battle Rating Handicap")]
    public int staticBattleRatingModifier;
    
    [Header("Storm Handicap")]
    public int staticStormModifier;
    
    [Header("Score Modifier")]
    public float scoreModifier;

    public bool AllowsReviveOnLoot;
}
