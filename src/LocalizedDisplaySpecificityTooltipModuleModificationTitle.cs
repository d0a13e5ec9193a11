/*
 * Builds a module's modification title: the sign of the modification value selects the
 * amplification or reduction name ID, and $MODIFICATIONVALUE$ always shows the absolute amount.
 * Start refreshes the text when the modification changes, and OnDestroy removes that listener if
 * the module still exists.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.Serialization;

public class LocalizedDisplaySpecificityTooltipModuleModificationTitle : LocalizedDisplaySpecificity, ISubordinateUI
{
    public const string NAME_PROPERTY_AMPLIFICATION = "module-properties-name-amplification";
    public const string NAME_PROPERTY_REDUCTION = "module-properties-name-reduction";

    [SerializeField, FormerlySerializedAs("superordinateRepresentation")]
    private BasicVisual _superordinateRepresentation;

    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;
    public Module Module => RepresentedObject as Module;
    public int ModificationValue => Module.modificationConfig.modificationValue.GetValue();

    public override Dictionary<string, string> SpecificDynamicContent
    {
        get
        {
            // The absolute value is used for every sign, so 3 and -3 both give "3", unlike the
            // description class, which signs positive values.
            return base.SpecificDynamicContent.Append(new KeyValuePair<string, string>("$MODIFICATIONVALUE$", (Mathf.Abs(ModificationValue).ToString()))).ToDictionary(pair => pair.Key, pair => pair.Value);
        }
    }

    public override string SpecificLocalizedStringID
    {
        get
        {
            // A value of 0 selects the reduction name.
            if (ModificationValue > 0)
            {
                return NAME_PROPERTY_AMPLIFICATION;
            }
            else
            {
                return NAME_PROPERTY_REDUCTION;
            }
        }
    }
    public override void Start()
    {
        base.Start();
        Module.modificationConfig.ModificationChanged.AddListener(_localizedDisplay.RefreshDisplayText);
    }
    public override void OnDestroy()
    {
        base.OnDestroy();
        // Unity's bool conversion skips removal when the module is missing or destroyed.
        if (Module)
        {
            Module.modificationConfig.ModificationChanged.RemoveListener(_localizedDisplay.RefreshDisplayText);
        }

    }
}
