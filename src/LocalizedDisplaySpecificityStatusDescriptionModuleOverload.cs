/*
 * Builds the localized text for a status effect attached to a module, choosing string ID suffixes
 * and filling a chance-to-break placeholder. The status effect is the represented object of the
 * serialized superordinate visual. GetModule resolves the module the effect is attached to.
 * GetChanceForSafeguarding counts the modules in that module's rack whose configuration matches
 * the serialized safeguarding configuration, and both ChanceToBreak and the string ID derive from
 * that count. Start re-renders the text whenever the effect's attachment changes.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using UnityEngine.Serialization;

public class LocalizedDisplaySpecificityStatusDescriptionModuleOverload : LocalizedDisplaySpecificity, ISubordinateUI
{
    [SerializeField, FormerlySerializedAs("superordinateRepresentation")]
    private BasicVisual _superordinateRepresentation;

    [SerializeField]
    private ModuleConfiguration _moduleDurabilitySafeguarding;

    [SerializeField]
    private ModuleType _moduleTypeStorage;

    [SerializeField]
    private ModuleType _moduleTypeSensor;

    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;
    public StatusEffect StatusEffect => RepresentedObject as StatusEffect;


    /// <summary>
    /// Appends $CHANCETOBREAK$ to the base placeholders; ToDictionary throws if the base content
    /// already holds that key.
    /// </summary>
    public override Dictionary<string, string> SpecificDynamicContent => base.SpecificDynamicContent.Append(new KeyValuePair<string, string>("$CHANCETOBREAK$", ChanceToBreak.ToString())).ToDictionary(pair => pair.Key, pair => pair.Value);

    private Module GetModule()
    {
        // A status effect attached to anything other than a module yields null, which makes every
        // caller treat the effect as unattached.
        if (StatusEffect.AttachedTo is Module module)
        {
            return module;
        }
        return null;
    }

    private int GetChanceForSafeguarding()
    {
        // A chance is given only when the module sits in a socket that belongs to a rack and that
        // socket's specificity is not SocketModuleSpecificityLoot; every other case returns 0.
        if (GetModule()?.SocketPlacement.Socket
            && GetModule().SocketPlacement.Rack)
        {
            if (GetModule()?.SocketPlacement.Socket.Specificity is not
                SocketModuleSpecificityLoot)
            {
                // Each matching module in the rack adds 33 points. For example, two matches give
                // RoundToInt(0.33 * 2 * 100) = 66.
                return Mathf.RoundToInt(0.33f * GetModule().SocketPlacement.Rack.Modules.Count(x =>
                    x.Configuration == _moduleDurabilitySafeguarding) * 100);
            }
        }
        return 0;
    }

    private int ChanceToBreak
    {
        get
        {
            // Max only raises negative values to 0. With one safeguarding module in the rack, this
            // gives 100 - 33 = 67.
            return 100 - Mathf.Max(0, GetChanceForSafeguarding());
        }
    }

    public override string SpecificLocalizedStringID
    {
        get
        {
            string stringID = base.SpecificLocalizedStringID;

            // The storage check reads the primary type, while the sensor check reads the
            // additional types. Either match appends "-discharge".
            if (GetModule() && (GetModule().Configuration.PrimaryType == _moduleTypeStorage || GetModule().Configuration.AdditionalTypes.Contains(_moduleTypeSensor)))
            {
                stringID += "-discharge";
            }

            // This suffix is appended after the discharge suffix, so both can combine as base +
            // "-discharge-safeguarded".
            if (GetChanceForSafeguarding() > 0)
            {
                stringID += "-safeguarded";
            }


            return stringID;
        }
    }

    public override void Start()
    {
        base.Start();
        // StatusEffect must already resolve at Start, because its AttachmentChanged event is
        // dereferenced directly.
        StatusEffect.AttachmentChanged += _localizedDisplay.RefreshDisplayText;
    }
}
