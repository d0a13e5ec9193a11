/*
 * Keeps one salvaged module between sessions by storing its serialized XML in PlayerPrefs under a
 * single key, and rebuilds a fresh module from that text on request.
 */
using UnityEngine;

public class ModuleSalvageManager : BasicManager<ModuleSalvageManager>
{
    public const string SalvagedModulePlayerPrefsKey = "salvagedmodule";

    public static bool HasSalvagedModule => PlayerPrefs.HasKey(SalvagedModulePlayerPrefsKey);

    /// <summary>
    /// Null modules are ignored. Saving overwrites any earlier salvaged module, and the optional
    /// status effect is attached to the live module before it is serialized.
    /// </summary>
    public void SalvageModule(Module module, bool attachSalvagedStatusEffect)
    {
        if (module != null)
        {
            if (attachSalvagedStatusEffect)
            {
                var statusEffect = BasicManager<StatusEffectsFactory>.instance.InstantiateStatusEffect("status-modulesalvaged");
                module.StatusEffectBucket.AttachStatusEffect(statusEffect, false);
            }

            var dataStruct = module.ToDataObject(new DataObjectModule()) as DataObjectModule;
            PlayerPrefs.SetString(SalvagedModulePlayerPrefsKey, dataStruct.Serialize().OuterXml);
        }
    }
    /// <summary>
    /// Returns null when nothing is stored; reading does not clear the key, so the same module can
    /// be produced again until RemoveSalvagedModule runs.
    /// </summary>
    public Module ProduceSalvagedModule()
    {
        if (PlayerPrefs.HasKey(SalvagedModulePlayerPrefsKey))
        {
            var dataStruct = DataObject.DeserializeFromText(PlayerPrefs.GetString(SalvagedModulePlayerPrefsKey), typeof(DataObjectModule)) as DataObjectModule;
            return BasicManager<ModuleFactory>.instance.InstantiateModule(dataStruct);
        }
        return null;
    }
    public void RemoveSalvagedModule()
    {
        PlayerPrefs.DeleteKey(SalvagedModulePlayerPrefsKey);
    }
}
