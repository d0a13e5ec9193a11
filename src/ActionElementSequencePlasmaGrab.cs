/*
 * Captures the current plasma as a charge and spends all of it when the element's mode is
 * take-away. It records the charge on the element as its last grabbed charge before the optional
 * delay.
 */
using System.Collections;
using UnityEngine;

public class ActionElementSequencePlasmaGrab : ActionElementSequence
{
    [SerializeField] public Basic target;
    public Charge grabbedCharge;

    public ActionElementPlasmaGrab PlasmaGrab() { return this.ActionElement as ActionElementPlasmaGrab; }

    protected override IEnumerator Content()
    {
        name = "Plasma Grab Sequence";

        // The charge is built before any spending happens.
        grabbedCharge = Charge.Instantiate(this, BasicManager<EconomyManager>.instance.Plasma); ;

        if (PlasmaGrab().mode == ChargeReferralMode.takeAway)
        {
            BasicManager<EconomyManager>.instance.SpendPlasma(BasicManager<EconomyManager>.instance.Plasma, this);
        }
        PlasmaGrab().lastGrabbedCharge = grabbedCharge;

        if (Timing().beforeResolution > 0)
        {
            yield return StartCoroutine(BasicManager<TimingManager>.instance.WaitForSeconds(Timing().beforeResolution));
        }
    }
}
