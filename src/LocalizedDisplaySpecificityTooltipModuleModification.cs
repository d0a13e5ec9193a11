/*
 * Shows a module's modification property as either an amplification or a reduction text, with the
 * modification amount in $MODIFICATIONVALUE$. Both the string ID and the placeholder read
 * modificationValue.GetValue() on each access. Start refreshes the text when the modification
 * changes.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.Serialization;

public class LocalizedDisplaySpecificityTooltipModuleModification : LocalizedDisplaySpecificity, ISubordinateUI
{
    public const string DESCRIPTION_PROPERTY_AMPLIFICATION = "module-properties-description-amplification";
    public const string DESCRIPTION_PROPERTY_REDUCTION = "module-properties-description-reduction";

    [SerializeField, FormerlySerializedAs("superordinateRepresentation")]
    private BasicVisual _superordinateRepresentation;
    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;
    public Module Module => RepresentedObject as Module;
    /// <summary>
    /// Reads the raw modification value, not the TotalModification used by the description classes.
    /// </summary>
    private int ModificationValue => Module.modificationConfig.modificationValue.GetValue();
    public override Dictionary<string, string> SpecificDynamicContent
    {
        get
        {
            // Positive values go through SignedString. Zero and negative values use the absolute
            // value, so -2 gives "2" and 0 gives "0".
            if (Module.modificationConfig.modificationValue.GetValue() > 0)
            {
                return base.SpecificDynamicContent.Append(new KeyValuePair<string, string>("$MODIFICATIONVALUE$", ModificationValue.SignedString())).ToDictionary(x => x.Key, x => x.Value);
            }

            return base.SpecificDynamicContent.Append(new KeyValuePair<string, string>("$MODIFICATIONVALUE$", Mathf.Abs(ModificationValue).ToString())).ToDictionary(x => x.Key, x => x.Value);
        }
    }

    public override string SpecificLocalizedStringID
    {
        get
        {
            // Zero is not positive, so it selects the reduction text.
            if (ModificationValue > 0)
            {
                return DESCRIPTION_PROPERTY_AMPLIFICATION;
            }
            else
            {
                return DESCRIPTION_PROPERTY_REDUCTION;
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
        // Listener removal is skipped when the module is missing or destroyed.
        if (Module)
        {
            Module.modificationConfig.ModificationChanged.RemoveListener(_localizedDisplay.RefreshDisplayText);
        }
    }
}
