/*
 * For a module configured as module-modifier, picks the name by the sign of its total
 * modification: positive gives name-module-amplifier, negative gives name-module-dampener, and
 * zero or any other configuration keeps the base id. Example: a total of -1 yields
 * name-module-dampener.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class LocalizedDisplaySpecificityTooltipModuleNameModifier : LocalizedDisplaySpecificityTooltipModuleName
{    
    public override string SpecificLocalizedStringID 
    { 
        get 
        {
            if (this.Module.Configuration.name == "module-modifier" && this.Module.modificationConfig.TotalModification > 0)
            {
                return "name-module-amplifier";
            }
            else if (this.Module.Configuration.name == "module-modifier" && this.Module.modificationConfig.TotalModification < 0)
            {
                return "name-module-dampener";
            }
            else
            {
                return base.SpecificLocalizedStringID;
            }
        } 
    }
}
