/*
 * Adds a $GENERATIONVALUE$ placeholder, taken from the module's generation value, to the module
 * name content when the represented module is a generator roll.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Serialization;

public class LocalizedDisplaySpecificityTooltipModuleNameGeneratorRoll : LocalizedDisplaySpecificityTooltipModuleName
{    
	public ModuleGeneratorRoll ModuleGeneratorRoll { get { return this.Module as ModuleGeneratorRoll; } }

    public override Dictionary<string, string> SpecificDynamicContent
    {
        get
        {
            if (this.Module is ModuleGeneratorRoll)
            {
                return base.SpecificDynamicContent.Append(new ("$GENERATIONVALUE$", this.ModuleGeneratorRoll.GenerationValue().ToString())).ToDictionary(x => x.Key, x => x.Value);
            }
            else
            {
                // On any other module, the warning is logged on each read and only the base
                // placeholders are returned.
                Debug.LogWarning("LocalizedDisplaySpecificityTooltipModuleNameGeneratorRoll is not being used on a ModuleGeneratorRoll");
                return base.SpecificDynamicContent;
            }
        }
    }
}
