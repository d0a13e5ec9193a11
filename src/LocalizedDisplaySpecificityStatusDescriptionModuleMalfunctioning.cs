/*
 * Describes a malfunctioning status on a module. It fills $CHANCETOBREAK$ and extends the base key
 * with -discharge for storage or sensor modules, and with -safeguarded when safeguarding modules
 * share the rack. The status effect is the linked BasicVisual's represented object, and its module
 * comes from AttachedTo. Start subscribes RefreshDisplayText to AttachmentChanged, so moving the
 * effect redraws the text.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;
public class LocalizedDisplaySpecificityStatusDescriptionModuleMalfunctioning : LocalizedDisplaySpecificity, ISubordinateUI
{
    [FormerlySerializedAs("superordinateRepresentation")] 
    [SerializeField] private BasicVisual _superordinateRepresentation;
    [SerializeField] private ModuleType _moduleTypeStorage;
    [SerializeField] private ModuleType _moduleTypeSensor;
    
    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;
    public StatusEffect StatusEffect => RepresentedObject as StatusEffect;

    public Module GetModule()
    {
        if (StatusEffect.AttachedTo is Module module)
        {
            return module;
        }

        return null;
    }

    /// <summary>
    /// Example: one safeguarding module gives a safeguarding chance of 33, so ChanceToBreak is 67.
    /// Two give 66 and 34.
    /// </summary>
    private int ChanceToBreak => 100 - Mathf.Max(0, GetChanceForSafeguarding());

    public override Dictionary<string, string> SpecificDynamicContent =>
        base.SpecificDynamicContent.Append(new KeyValuePair<string, string>("$CHANCETOBREAK$", ChanceToBreak.ToString())).ToDictionary(pair => pair.Key, pair => pair.Value);
    
    private int GetChanceForSafeguarding()
    {
        // Safeguarding counts only when the module sits in a socket that is not a loot socket and
        // belongs to a rack. Each rack module whose configuration name is
        // module-passivedurabilitysafeguarding adds 33.
        if (GetModule()?.SocketPlacement.Socket && GetModule()?.SocketPlacement.Socket.Specificity is not SocketModuleSpecificityLoot && GetModule().SocketPlacement.Rack)
        {
            return Mathf.RoundToInt(0.33f * GetModule().SocketPlacement.Rack.Modules.Count(x=> x.Configuration.name == "module-passivedurabilitysafeguarding") * 100);
        }
        return 0;
    }
    
    public override string SpecificLocalizedStringID
    {
        get
        {
            var locName = base.SpecificLocalizedStringID;
            // -discharge is added before -safeguarded, so when both apply the key ends in
            // -discharge-safeguarded.
            if (GetModule() && (GetModule().Configuration.PrimaryType == _moduleTypeStorage || GetModule().Configuration.AdditionalTypes.Contains(_moduleTypeSensor)))
            {
                locName += "-discharge";    
            }

            if (GetChanceForSafeguarding() > 0)
            {
                locName += "-safeguarded";
            }
            return locName;
        }
    }

    public override void Start()
    {
        base.Start();
        StatusEffect.AttachmentChanged += _localizedDisplay.RefreshDisplayText;
    }
}
