/*
 * Throws a Roll when run, may raise the result once for each matching passive generator module in
 * the same rack, and stores the outcome as a Charge. Other sequences read that charge through
 * IChargeReference. GetCharge hands it out according to the referral mode and falls back to a
 * fresh throw while no charge is stored.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ActionElementSequenceRoll : ActionElementSequence, IChargeReference
{
    public int result;
    public Charge charge;

    public Roll Roll => ActionElement as Roll;

    public Module Module()
    {
        return Roll.Action.GetRackObject() as Module;
    }

    public int ProjectedCharge(AbilityInstruction instruction = null, BasicSequence sequence = null)
    {
        // Both arguments are ignored, and the Roll is asked with nulls.
        return Roll.ProjectedCharge(null, null);
    }

    public Charge GetCharge(ChargeReferralMode mode, BasicSequence sequence)
    {
        // Before Content has run, or after a takeAway, charge is null, so every call throws a new
        // value instead of returning a stored one.
        if (!charge)
        {
            sequence.LogLine("[Roll] Roll has not been instantiated, returning exception roll value", LogType.status);
            return Charge.Instantiate(sequence, Roll.Throw(sequence));
        }

        if (mode == ChargeReferralMode.takeAway)
        {
            // takeAway hands over the stored charge and clears it, so the next call throws anew.
            Charge takenCharge = charge;
            charge = null;
            return takenCharge;
        }

        if (mode == ChargeReferralMode.duplicate)
        {
            return charge.Duplicate(sequence);
        }

        // scope, and any mode not handled above, returns the shared stored charge itself.
        return charge;
    }

    public override void Start()
    {
        base.Start();
        name = "Roll ";
    }

    protected override IEnumerator Content()
    {
        result = Roll.Throw(this);

        // Only a roll coded generationroll whose action sits on a Module gets the bonus pass over
        // generators.
        if (Roll.Code == "generationroll" && Module())
        {
            foreach (Module generator in Module().SocketPlacement.Rack.Modules.Where(x => x.Configuration.name == "module-passivegeneratorroll"))
            {
                // Each generator adds 1 when Random.value exceeds 0.66, roughly a one-in-three
                // chance. If two generators both succeed, a throw of 4 becomes 6.
                if (Random.value > 0.66)
                {
                    result++;
                    if (Module())
                    {
                        Module().SoundConfig?.Play("modificationUp");
                        yield return StartCoroutine(BasicManager<TimingManager>.instance.WaitForSeconds(Timing().beforeResolution));
                    }
                }
            }
        }

        // The charge is built from the final result, after any generator bonuses.
        charge = Charge.Instantiate(this, result);
        LogLine("Rolled " + result.ToString(), LogType.status);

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
