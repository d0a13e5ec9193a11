/*
 * Generator module whose output range comes from the first Roll element in its ability's actions.
 * The modification total and a bonus counted from the rack are added to that range, and the result
 * fills the $GENERATIONVALUE$ string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ModuleGeneratorRoll : ModuleGenerator
{
    protected Roll Roll()
    {
        return Ability.ActionBucket.actions
            .SelectMany(x => x.ActionElements)
            .Where(x => x is Roll)
            .Cast<Roll>()
            .FirstOrDefault();
    }

    public int RollBonus()
    {
        int bonus = 0;

        // The bonus applies only in a non-loot socket whose owner is not a store. It counts each
        // module in the rack, this one included, whose configuration asset has that name.
        if (_socketPlacement.Socket && (_socketPlacement.Socket.Specificity is not SocketModuleSpecificityLoot) && Owner() is not StoreModular)
        {
            bonus = _socketPlacement.Rack.Modules.Count(x => x.Configuration.name == "module-passivegeneratorroll");
        }
        return bonus;
    }

    public ValuePair GenerationValue()
    {
        return
            Roll().ValueRange() +
            modificationConfig.TotalModification +
            new ValuePair(0, RollBonus())
            ;
    }

    public override Dictionary<string, string> GetDynamicStrings()
    {
        return base.GetDynamicStrings().Append(
            new KeyValuePair<string, string>(
                "$GENERATIONVALUE$",
                GenerationValue().ToString())
            ).ToDictionary(x => x.Key, x => x.Value);
    }
}
