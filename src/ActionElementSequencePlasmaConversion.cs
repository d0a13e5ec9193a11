/*
 * Turns a charge into plasma: it takes the charge away from its source and multiplies its value by
 * the element's plasma per charge. The result is added to or removed from the player's plasma.
 * Gains also count toward the collected-plasma statistic and fire the plasma creation hook, while
 * a zero result changes nothing. The optional delay and queued subsequences follow.
 */
using System.Collections;
using UnityEngine;

public class ActionElementSequencePlasmaConversion : ActionElementSequence
{
    public const string PLASMAGENERATIONMESSAGE_CODE = "worldmessage-plasmageneration";
    public const string PLASMACONSUMPTIONMESSAGE_CODE = "worldmessage-plasmaconsumption";
    [SerializeField] private int _plasmaValue;

    public ActionElementPlasmaConversion ConversionElement { get { return this.ActionElement as ActionElementPlasmaConversion; } }

    public override void Start()
    {
        base.Start();
        name = string.Format("Plasma Conversion");
    }
    private Module IsModuleSourceOfConversion()
    {
        if (this.ActionElement.Action.GetRackObject() is Module)
        {
            return this.ActionElement.Action.GetRackObject() as Module;
        }
        return null;
    }
    protected override IEnumerator Content()
    {
        Charge charge = (ConversionElement.chargeSource as IChargeReference).GetCharge(ChargeReferralMode.takeAway, this);
        // Example: 4 charge at 5 plasma per charge gives 20 plasma, and a negative rate gives a
        // negative total.
        _plasmaValue = charge.GetValue() * ConversionElement.plasmaPerCharge;
        IsModuleSourceOfConversion();

        if (_plasmaValue > 0)
        {
            BasicManager<EconomyManager>.instance.ReceivePlasma(_plasmaValue);

            BasicManager<StatsManager>.instance.PlasmaCollected.Increment(_plasmaValue);
            BasicManager<HookManager>.instance.onPlasmaCreation.Invoke(this);
        }
        else if (_plasmaValue < 0)
        {
            // A negative total such as -20 spends 20 plasma.
            BasicManager<EconomyManager>.instance.SpendPlasma(Mathf.Abs(_plasmaValue));
        }
        if (Timing().beforeResolution > 0)
        {
            yield return StartCoroutine(BasicManager<TimingManager>.instance.WaitForSeconds(Timing().beforeResolution));
        }

        if (subSequences.Count > 0)
        {
            yield return StartCoroutine(ResolveSubsequences());
        }
    }
}
