/*
 * Shows a module's end-of-turn discharge property and switches to an "impending" string and color
 * when a discharge is about to happen. IsDischargeImpending is the single condition behind both
 * the string ID and the text color. RefreshDisplay updates the text and color together on turn,
 * charge and wiring changes. The $MAXCHARGE$ placeholder is read from the module's charge
 * configuration.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class LocalizedDisplaySpecificityTooltipModuleCollectorDischargeEOT : LocalizedDisplaySpecificity, ISubordinateUI
{
    public const string DischargeLocalizationString = "module-properties-discharge-endofturn";
    public const string DischargeImpendingLocalizationString = "module-properties-discharge-endofturn-impending";


    [SerializeField, FormerlySerializedAs("superordinateRepresentation")]
    private BasicVisual _superordinateRepresentation;

    [SerializeField, FormerlySerializedAs("colorRegular")]
    private Color _colorRegular;

    [SerializeField, FormerlySerializedAs("colorDischargeImpending")]
    private Color _colorDischargeImpending;

    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;
    public Module Module => RepresentedObject as Module;
    public override Dictionary<string, string> SpecificDynamicContent
    {
        get
        {
            // ToDictionary throws if the base content already contains $MAXCHARGE$.
            return base.SpecificDynamicContent.Append(new KeyValuePair<string, string>("$MAXCHARGE$", Module.ChargeConfig.maxCharge.ToString())).ToDictionary(pair => pair.Key, pair => pair.Value);
        }
    }

    private bool IsDischargeImpending()
    {
        // All four conditions must hold: the owner is a combatant, its turn system is on the go,
        // charge is above 0, and wiring is insufficient. For example, charge 3 with insufficient
        // wiring is impending, while charge 0 never is.
        return Module.Owner() is ICombatant combatant && combatant.TurnSystem.IsOnTheGo && Module.ChargeConfig.CurrentChargeValue > 0 && !Module.ModuleWiring.IsSufficientlyWiredForProperActivation();
    }

    public override void Start()
    {
        base.Start();
        BasicManager<BattleManager>.instance.CurrentTurnChanged.AddListener(RefreshDisplay);
        Module.ChargeConfig.ChargeValueChanged += RefreshDisplay;
        Module.ModuleWiring.wiringChanged.AddListener(RefreshDisplay);
        // This initial call sets both text and color before the first event arrives.
        RefreshDisplay();
    }

    private void RefreshDisplay()
    {
        // The text and the color each re-evaluate IsDischargeImpending, so they agree only because
        // no state changes between the two calls.
        _localizedDisplay.RefreshDisplayText();
        RefreshColor();
    }

    public override string SpecificLocalizedStringID
    {
        get
        {
            if (IsDischargeImpending())
            {
                return DischargeImpendingLocalizationString;
            }

            return DischargeLocalizationString;
        }
    }

    protected void RefreshColor()
    {
        if (IsDischargeImpending())
        {
            _localizedDisplay.display.color = _colorDischargeImpending;
            // Returning here keeps the regular color from overwriting the warning color.
            return;
        }
        _localizedDisplay.display.color = _colorRegular;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // CurrentTurnChanged is removed only while the battle manager still exists.
        if (BasicManager<BattleManager>.IsInstanceValid)
        {
            BasicManager<BattleManager>.instance.CurrentTurnChanged.RemoveListener(RefreshDisplay);
        }
        if (Module != null)
        {
            Module.ChargeConfig.ChargeValueChanged -= RefreshDisplay;
            Module.ModuleWiring?.wiringChanged.RemoveListener(RefreshDisplay);
        }
    }
}
