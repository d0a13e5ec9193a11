/*
 * Adds a $MAXCHARGE$ placeholder, holding the represented object's maximum charge, to the base
 * localized content.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Serialization;

public class LocalizedDisplaySpecificityTooltipModuleStorageCapacitor : LocalizedDisplaySpecificity, ISubordinateUI
{
    [FormerlySerializedAs("superordinateRepresentation")] [SerializeField]
	private BasicVisual _superordinateRepresentation;
	public IRepresentation SuperordinateRepresentation { get { return _superordinateRepresentation as IRepresentation; } }
    public IRepresentable RepresentedObject { get { return SuperordinateRepresentation.RepresentedObject; } }
    /// <summary>
    /// Null when the represented object does not implement IHasChargeConfig, and reading
    /// SpecificDynamicContent then throws.
    /// </summary>
    public IHasChargeConfig IHasChargeConfig { get { return RepresentedObject as IHasChargeConfig; } }

    public override Dictionary<string, string> SpecificDynamicContent
    {
        get
        {
            // A new dictionary is built on each read, and ToDictionary throws if the base already
            // contains $MAXCHARGE$.
            return base.SpecificDynamicContent.Append(new("$MAXCHARGE$", this.IHasChargeConfig.ChargeConfig.maxCharge.ToString()))
                                              .ToDictionary(pair => pair.Key, pair => pair.Value);
        }
    }
}
