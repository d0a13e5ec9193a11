/*
 * Configuration asset for a skill, holding its type and an optional base configuration.
 */
using UnityEngine;


[CreateAssetMenu(fileName = "SkillConfiguration", menuName = "Example Studio/Skills/Skill Configuration")]
public class SkillConfiguration : EntityConfiguration
{
    public SkillConfiguration BaseConfiguration;
    /// <summary>
    /// Follows the BaseConfiguration chain to its end and returns that asset's name. A base
    /// pointing to B, whose base is null, yields B's name.
    /// </summary>
    public string LocalizationCode
    {
        get
        {
            if (BaseConfiguration != null)
                return BaseConfiguration.LocalizationCode;
            else
                return base.name;
        }
    }

    public SkillType SkillType;
}
