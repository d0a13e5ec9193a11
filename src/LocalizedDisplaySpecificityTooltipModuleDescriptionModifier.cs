/*
 * Overrides the description ID for the "module-modifier" configuration based on the sign of its
 * total modification: positive selects the amplifier text and negative selects the dampener text.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class LocalizedDisplaySpecificityTooltipModuleDescriptionModifier : LocalizedDisplaySpecificityTooltipModuleDescription
{

    public override string SpecificLocalizedStringID
    {
        get
        {
            if (Module.Configuration.name == "module-modifier" && Module.modificationConfig.TotalModification > 0)
            {
                return "description-module-amplifier";
            }
            else if (Module.Configuration.name == "module-modifier" && Module.modificationConfig.TotalModification < 0)
            {
                return "description-module-dampener";
            }
            else
            {
                return base.SpecificLocalizedStringID;
            }
        }
    }
}
