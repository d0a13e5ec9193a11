/*
 * Renders a module's description from an ID built from its configuration name and fills charge and
 * modification placeholders. Start subscribes text refreshes to modification, charge, status and
 * rack-composition changes, and also to timeline time for timeline modules. OnRackChange moves the
 * composition listener from the old rack to the new one, so only the current rack triggers
 * refreshes. Subclasses override the placeholders or the ID and reuse these subscriptions.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.Serialization;

public class LocalizedDisplaySpecificityTooltipModuleDescription : LocalizedDisplaySpecificity, ISubordinateUI
{

    [SerializeField, FormerlySerializedAs("superordinateRepresentation")]
    private BasicVisual _superordinateRepresentation;
    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;
    public Module Module => RepresentedObject as Module;

    public override Dictionary<string, string> SpecificDynamicContent
    {
        get
        {
            // Fills five placeholders. For example, charge 3 and total modification 2 give
            // $CHARGEVALUE$ "3", $INVERSECHARGEVALUE$ "-3" and $SENSORVALUE$ "3".
            // $MODIFICATIONVALUE$ uses TotalModificationString instead of the raw number.
            return base.SpecificDynamicContent.Append(new KeyValuePair<string, string>("$MODIFICATIONVALUE$", Module.modificationConfig.TotalModificationString())).Append(new KeyValuePair<string, string>("$CHARGEVALUE$", Module.ChargeConfig.CurrentChargeValue.ToString())).Append(new KeyValuePair<string, string>("$MAXCHARGE$", Module.ChargeConfig.maxCharge.ToString())).Append(new KeyValuePair<string, string>("$INVERSECHARGEVALUE$", (Module.ChargeConfig.CurrentChargeValue * -1).ToString())).Append(new KeyValuePair<string, string>("$SENSORVALUE$", (1 + Module.modificationConfig.TotalModification).ToString())).ToDictionary(pair => pair.Key, pair => pair.Value);
        }
    }

    public override void Start()
    {
        base.Start();
        Module.modificationConfig.ModificationChanged.AddListener(_localizedDisplay.RefreshDisplayText);
        Module.ChargeConfig.ChargeValueChanged += _localizedDisplay.RefreshDisplayText;
        Module.SocketPlacement.ChangedRack.AddListener(OnRackChange);
        Module.StatusEffectBucket.statusChanged.AddListener(_localizedDisplay.RefreshDisplayText);
        // A module outside any rack subscribes nothing here; racks it joins later are handled by
        // OnRackChange.
        Module.SocketPlacement.Rack?.moduleCompositionChanged.AddListener(_localizedDisplay.RefreshDisplayText);
        // The timeline subscription exists only for ModuleWithTimeline, and OnDestroy applies the
        // same type check so subscribe and unsubscribe stay paired.
        if (Module is ModuleWithTimeline) { BasicManager<BattleManager>.instance.timeline.TimeChanged += _localizedDisplay.RefreshDisplayText; }
    }

    /// <summary>
    /// Receives the new rack first and the old rack second; either one is null when the module
    /// enters or leaves a rack.
    /// </summary>
    public void OnRackChange(ModuleRack newRack, ModuleRack oldRack)
    {
        if (oldRack != null) { oldRack.moduleCompositionChanged.RemoveListener(_localizedDisplay.RefreshDisplayText); }
        if (newRack != null) { newRack.moduleCompositionChanged.AddListener(_localizedDisplay.RefreshDisplayText); }
        // The rack composition differs after a move, so the text is refreshed at once.
        _localizedDisplay.RefreshDisplayText();
    }

    public override string SpecificLocalizedStringID
    {
        get
        {
            // For example, a configuration named "module-x" gives "description-module-x".
            return "description-" + Module.Configuration.name;
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // Cleanup stops here if the module is missing or destroyed.
        if (!Module) { return; }
        Module.modificationConfig?.ModificationChanged.RemoveListener(_localizedDisplay.RefreshDisplayText);
        Module.ChargeConfig.ChargeValueChanged -= _localizedDisplay.RefreshDisplayText;
        Module.SocketPlacement?.ChangedRack.RemoveListener(OnRackChange);
        Module.StatusEffectBucket.statusChanged.RemoveListener(_localizedDisplay.RefreshDisplayText);
        // Only the current rack still holds the listener, because OnRackChange already removed it
        // from earlier racks.
        Module.SocketPlacement.Rack?.moduleCompositionChanged.RemoveListener(_localizedDisplay.RefreshDisplayText);
        if (Module is ModuleWithTimeline) { BasicManager<BattleManager>.instance.timeline.TimeChanged -= _localizedDisplay.RefreshDisplayText; }
    }
}
