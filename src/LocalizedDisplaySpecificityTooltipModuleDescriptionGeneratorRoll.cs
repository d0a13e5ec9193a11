/*
 * Extends the module description with a $GENERATIONVALUE$ placeholder taken from the
 * generator-roll module's GenerationValue. It keeps every base placeholder and the base
 * subscriptions.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.Serialization;

public class LocalizedDisplaySpecificityTooltipModuleDescriptionGeneratorRoll : LocalizedDisplaySpecificityTooltipModuleDescription, ISubordinateUI
{
    public ModuleGeneratorRoll ModuleGeneratorRoll => Module as ModuleGeneratorRoll;
    public override Dictionary<string, string> SpecificDynamicContent
    {
        get
        {
            // Other module types fall back to the base content, so ModuleGeneratorRoll is never
            // dereferenced as null.
            if (Module is ModuleGeneratorRoll)
            {
                return base.SpecificDynamicContent.Append(new KeyValuePair<string, string>("$GENERATIONVALUE$", ModuleGeneratorRoll.GenerationValue().ToString())).ToDictionary(pair => pair.Key, pair => pair.Value);
            }
            return base.SpecificDynamicContent;
        }
    }
}
