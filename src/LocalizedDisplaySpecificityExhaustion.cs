/*
 * Adds an $EXHAUSTION$ placeholder to the base dynamic content, filled from the exhaustion
 * settings of the ability behind the represented Module or SkillActive. Any other object gets the
 * base content unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Serialization;

public class LocalizedDisplaySpecificityExhaustion : LocalizedDisplaySpecificity, ISubordinateUI
{
    [FormerlySerializedAs("superordinateRepresentation")] 
    [UnityEngine.SerializeField] private BasicVisual _superordinateRepresentation;
    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;

    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;
    
    /// <summary>
    /// The condition and the value each call GetExhaustionConfig. ToDictionary rebuilds the map on
    /// every read and throws if the base content already holds $EXHAUSTION$.
    /// </summary>
    public override Dictionary<string, string> SpecificDynamicContent =>
        GetExhaustionConfig()
            ? base.SpecificDynamicContent.Append(new KeyValuePair<string, string>("$EXHAUSTION$", GetExhaustionConfig().ToString())).ToDictionary(x=>x.Key, x=>x.Value)
            : base.SpecificDynamicContent;

    public ExhaustionConfig GetExhaustionConfig()
    {
        if (RepresentedObject is Module module)
        {
            return module.ModuleAbility.Ability.exhaustionConfig;
        }
        // Unlike the Module branch, this branch checks the Ability, so a SkillActive without an
        // Ability falls through to null.
        if (RepresentedObject is SkillActive skillActive && skillActive.Ability)
        {
            return skillActive.Ability.exhaustionConfig;
        }

        return null;
    }
}
