/*
 * Reads HP and charge configs from the action's combatant, which must implement IHasHPConfig and
 * IHasChargeConfig.
 */
using UnityEngine;

public class ActionPropertiesGravAbsorb : ActionProperties {

    public HPConfig HPConfig () {
        return (Action ().Combatant as IHasHPConfig).HPConfig;
    }

    public GravitonChargeConfig ChargeConfig
    {
        get {
            return (Action ().Combatant as IHasChargeConfig).ChargeConfig;
        }
    }
}
