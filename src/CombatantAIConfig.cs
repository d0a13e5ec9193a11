using System.Linq;
using UnityEngine;

/// <summary>
/// AI configuration of a combatant, used when evaluating its projected moves.
/// </summary>
public class CombatantAIConfig : BasicConfig
{
    public ICombatant Combatant => Entity as ICombatant;

    #region Public properties

    /// <summary>
    /// Is this combatant someone who benefits from charge of the target he owns being positive or far away from zero?
    /// </summary>
    public bool BenefitsFromReceivingPositiveCharge()
    {
        var moduleRackUser = this.Combatant as IHasModuleRack;
        // With a module rack only the modules decide; the ability list is checked only for
        // combatants without one.
        if (moduleRackUser != null)
        {
            return moduleRackUser.ModuleRack.Modules.Any((x) => x.aiConfig
                                                                && x.aiConfig.BenefitsFromOwnerReceivingPositiveCharge()
                                                                );
        }
        else
        {
            // The ability's aiConfig can be missing; such abilities count as not benefiting.
            return Combatant.AbilityBucket().AllAbilities().Any((x) => x.aiConfig && x.aiConfig.benefitsFromOwnerReceivingPositiveCharge);
        }
    }

    #endregion
}
