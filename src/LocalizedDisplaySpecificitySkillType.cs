/*
 * Chooses the localization key naming the skill type of the object the linked BasicVisual
 * represents.
 */
using UnityEngine.Serialization;

public class LocalizedDisplaySpecificitySkillType : LocalizedDisplaySpecificity, ISubordinateUI
{

    [FormerlySerializedAs("superordinateRepresentation")] 
    [UnityEngine.SerializeField] private BasicVisual _superordinateRepresentation;
    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;

    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;

    /// <summary>
    /// A Skill gets skill- followed by its SkillType. A SpecialAbility gets its skillType name with
    /// no prefix. Anything else logs an error and returns undefined.
    /// </summary>
    public override string SpecificLocalizedStringID
    {
        get
        {
            if (RepresentedObject is Skill skill)
                return "skill-" + skill.SkillType;
            if (RepresentedObject is SpecialAbility specialAbility)
                return specialAbility.skillType.ToString();
            UnityEngine.Debug.LogError("[DisplaySkillType] Display has no Skill or SpecialAbility", this);
            return "undefined";
        }
    }
}
