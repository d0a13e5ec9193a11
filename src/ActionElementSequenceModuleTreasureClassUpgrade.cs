/*
 * Raises a referenced module's treasure class by a number of levels taken from a charge in scope
 * mode, running one upgrade coroutine per level.
 */
using System.Collections;
using UnityEngine;

public class ActionElementSequenceModuleTreasureClassUpgrade : ActionElementSequence
{
    [SerializeField] protected Module targetModule;

    public ActionElementModuleTreasureClassUpgrade TreasureClassUpgrade() { return this.ActionElement as ActionElementModuleTreasureClassUpgrade; }

    protected override IEnumerator Content()
    {
        name = "Upgrading TC Sequence";

        targetModule = (TreasureClassUpgrade().targetSource as IObjectReference).GetReference(this) as Module;
        int levelsToUpgrade = (TreasureClassUpgrade().chargeReference as IChargeReference).GetCharge(ChargeReferralMode.scope, this).GetValue();
        // Example: a charge of 3 runs three upgrades, each waiting a frame, and a zero or negative
        // charge runs none.
        for (int i = 0; i < levelsToUpgrade; i++)
        {
            yield return StartCoroutine(UpgradeTreasureClass());
        }

        yield return null;
    }

    private IEnumerator UpgradeTreasureClass()
    {
        // Each pass moves to the next class level only if the module and its class exist and the
        // class is below the maximum, so levels past the maximum have no effect.
        if (targetModule && targetModule.ModuleTrading.TreasureClass && targetModule.ModuleTrading.TreasureClass.IsNotMaxTreasureClass())
        {
            targetModule.ModuleTrading.TreasureClass = BasicManager<TreasureManager>.instance.GetTreasureClass(targetModule.ModuleTrading.TreasureClassLevel + 1);
        }

        yield return null;
    }
}
