/*
 * Supplies a module's localized name string and the placeholder values its text can fill in, taken
 * from the module's modification and charge state. Start connects the display refresh to each
 * event that changes those values: modification, charge, status effects, composition of the
 * module's current rack and, for timeline modules, timeline time. OnRackChange keeps the
 * rack-composition subscription on whichever rack holds the module, and OnDestroy removes all the
 * subscriptions.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Serialization;

public class LocalizedDisplaySpecificityTooltipModuleName : LocalizedDisplaySpecificity, ISubordinateUI
{    
    [FormerlySerializedAs("superordinateRepresentation")] [SerializeField]
	private BasicVisual _superordinateRepresentation;
	public IRepresentation SuperordinateRepresentation { get { return _superordinateRepresentation as IRepresentation; } }
    public IRepresentable RepresentedObject { get { return SuperordinateRepresentation.RepresentedObject; } }
    public Module Module { get { return RepresentedObject as Module; } }

    public override Dictionary<string, string> SpecificDynamicContent
    {
        get
        {
            // Each read builds a new dictionary from the base entries plus these five, and
            // ToDictionary throws if the base already has one of these keys. Example: charge 3
            // gives $INVERSECHARGEVALUE$ -3, and a total modification of 2 gives $SENSORVALUE$ 3.
            return base.SpecificDynamicContent.Append(new("$MODIFICATIONVALUE$", this.Module.modificationConfig.TotalModificationString()))
                                              .Append(new("$CHARGEVALUE$", this.Module.ChargeConfig.CurrentChargeValue.ToString()))
                                              .Append(new("$MAXCHARGE$", this.Module.ChargeConfig.maxCharge.ToString()))
                                              .Append(new("$INVERSECHARGEVALUE$", (this.Module.ChargeConfig.CurrentChargeValue * -1).ToString()))
                                              .Append(new("$SENSORVALUE$", (1 + this.Module.modificationConfig.TotalModification).ToString()))
                                              .ToDictionary(pair => pair.Key, pair => pair.Value);
        }
    }

    public override void Start()
    {
        base.Start();
          
        this.Module.modificationConfig.ModificationChanged.AddListener(_localizedDisplay.RefreshDisplayText);
        this.Module.ChargeConfig.ChargeValueChanged += _localizedDisplay.RefreshDisplayText;
        this.Module.SocketPlacement.ChangedRack.AddListener(OnRackChange);
        this.Module.StatusEffectBucket.statusChanged.AddListener(_localizedDisplay.RefreshDisplayText);

        // This subscription is made only when the module already sits in a rack; later rack moves
        // go through OnRackChange.
        if (this.Module.SocketPlacement.Rack)
        {
            this.Module.SocketPlacement.Rack.moduleCompositionChanged.AddListener(_localizedDisplay.RefreshDisplayText);
        }

        if (this.Module is ModuleWithTimeline)
        {
            BasicManager<BattleManager>.instance.timeline.TimeChanged += _localizedDisplay.RefreshDisplayText;
        }
    }

    /// <summary>
    /// Moves the composition listener from the old rack to the new one, where either may be null,
    /// then refreshes once for the new placement.
    /// </summary>
    public void OnRackChange(ModuleRack newRack, ModuleRack oldRack)
    {
        if (oldRack != null)
        {
            oldRack.moduleCompositionChanged.RemoveListener(_localizedDisplay.RefreshDisplayText);
        }

        if (newRack != null)
        {
            newRack.moduleCompositionChanged.AddListener(_localizedDisplay.RefreshDisplayText);
        }

        _localizedDisplay.RefreshDisplayText();
    }

    /// <summary>
    /// Example: a configuration named module-x yields name-module-x.
    /// </summary>
    public override string SpecificLocalizedStringID { get { return "name-" + this.Module.Configuration.name; } }

    public override void OnDestroy()
    {
        base.OnDestroy();

        // When the module is destroyed or missing, there is nothing to unhook, so teardown stops
        // here.
        if (!this.Module) 
        {
            return;
        }
        
        this.Module.modificationConfig?.ModificationChanged.RemoveListener(_localizedDisplay.RefreshDisplayText);
        this.Module.ChargeConfig.ChargeValueChanged -= _localizedDisplay.RefreshDisplayText;
        if (this.Module.SocketPlacement)
        {
            this.Module.SocketPlacement.ChangedRack.RemoveListener(OnRackChange);
            this.Module.SocketPlacement.Rack?.moduleCompositionChanged.RemoveListener(_localizedDisplay.RefreshDisplayText);
        }
        this.Module.StatusEffectBucket?.statusChanged.RemoveListener(_localizedDisplay.RefreshDisplayText);
        
        if (this.Module is ModuleWithTimeline)
        {
            BasicManager<BattleManager>.instance.timeline.TimeChanged -= _localizedDisplay.RefreshDisplayText;
        }
    }
}
