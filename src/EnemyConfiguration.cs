/*
 * Enemy asset data: skill options gated by a chapter window and a minimum difficulty, buddy
 * preferences, starting HP, a scaling template, and a flag to keep the GameObject after death.
 * When BaseConfiguration is set, it supplies the buddy preferences and localization string in
 * place of this asset's own. ToEnemyData builds a save record for a new enemy from this asset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

[Serializable]
public class EnemySkillOption
{
    public int MinimumChapter;
    /// <summary>
    /// Defaults to 5; Enemy.Awake treats both chapter bounds as inclusive.
    /// </summary>
    public int MaximumChapter = 5;
    public DifficultyConfiguration MinimumDifficulty;
    public SkillConfiguration SkillConfiguration;
}

[CreateAssetMenu(fileName = "EnemyConfiguration", menuName = "BrataVia/Enemies/Enemy Configuration")]
public class EnemyConfiguration : CharacterConfiguration
{
    public EnemyConfiguration BaseConfiguration;

    [SerializeField, FormerlySerializedAs("BuddyPreferences")]
    private List<BuddyPreference> _buddyPreferences = new List<BuddyPreference>();
    public List<EnemySkillOption> SkillOptions = new List<EnemySkillOption>();
    /// <summary>
    /// Follows BaseConfiguration recursively, so a chain of bases resolves to the list owned by the
    /// last asset in the chain.
    /// </summary>
    public List<BuddyPreference> BuddyPreferences => BaseConfiguration != null ? BaseConfiguration.BuddyPreferences : _buddyPreferences;
    public int StartingMaxHP;
    
    [FormerlySerializedAs("enemyScaling")] 
    public DataObjectEnemyScaling EnemyScaling;

    public bool DontDestroyGameObjectAfterDeath;

    /// <summary>
    /// A variant shares its base's localization string; otherwise the asset name is the key.
    /// </summary>
    public override string LocalizationString => BaseConfiguration != null ? BaseConfiguration.LocalizationString : name;

    public DataObjectEnemy ToEnemyData()
    {
        DataObjectEnemy enemyData = new DataObjectEnemy();
        // The asset name becomes the enemy code.
        enemyData.code = name;
        enemyData.enemyScaling = ObjectCopier.CloneJson(EnemyScaling);
        enemyData.hPConfig = new DataObjectHPConfig();
        // Only max HP is seeded. Example: a StartingMaxHP of 30 gives a DataObjectValue with value
        // 30 and min and max 0.
        enemyData.hPConfig.maxHPValue = new DataObjectValue(StartingMaxHP);
        return enemyData;
    }
}
