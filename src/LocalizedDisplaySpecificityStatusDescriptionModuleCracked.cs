/*
 * Extends the base key of the cracked status description with -discharge when the status effect is
 * attached to a qualifying Module. The module qualifies if its primary type is the storage type or
 * its additional types include the sensors type. Otherwise the base key is used unchanged.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;

public class LocalizedDisplaySpecificityStatusDescriptionModuleCracked : LocalizedDisplaySpecificity
{
    [SerializeField, FormerlySerializedAs("statusEffect")] private StatusEffect _statusEffect;
    [SerializeField] private ModuleType _moduleTypeStorageModule;
    [SerializeField] private ModuleType _moduleTypeSensors;

    public override string SpecificLocalizedStringID
    {
        get
        {
            if (_statusEffect.AttachedTo is Module module 
                && (module.Configuration.PrimaryType == _moduleTypeStorageModule || module.Configuration.AdditionalTypes.Contains(_moduleTypeSensors)))
            {
                return base.SpecificLocalizedStringID + "-discharge";    
            }

            return base.SpecificLocalizedStringID;
        }
    }
}
