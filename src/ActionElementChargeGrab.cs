/*
 * Acts both as a queued step and as an IChargeReference. The two reference methods walk from
 * targetSource through IObjectReference links until they reach something that is a charge
 * reference or has a ChargeConfig, or until they can go no further. ProjectedCharge reads the
 * value of the charge found that way. QueueSubSequence hands the injected object to the sequence
 * as its target, and GetCharge serves lastGrabbedCharge according to the referral mode.
 */
using UnityEngine;

public class ActionElementChargeGrab : ActionElementQueuedSubsequence, IChargeReference
{
	public Basic targetSource;
	public Charge lastGrabbedCharge;
	public ChargeReferralMode mode;

	public Basic GetReference(BasicSequence sequence)
	{
		Basic reference = targetSource;

		// The loop stops at the first IChargeReference or IHasChargeConfig; a null or any other
		// non-reference object also ends it and is returned as it is.
		while(!(reference is IChargeReference) && !(reference is IHasChargeConfig))
		{
			if(reference is IObjectReference reference1)
			{
				reference = reference1.GetReference(sequence);
			}
			else
			{
				break;
			}
		}

		return reference;
	}
	public Basic GetProjectedReference(AbilityInstruction instruction, BasicSequence sequence)
	{
		Basic reference = targetSource;

		// Same walk as GetReference, but each hop uses the projected lookup with the instruction.
		while(!(reference is IChargeReference) && !(reference is IHasChargeConfig))
		{
			if(reference is IObjectReference reference1)
			{
				reference = reference1.GetProjectedReference(instruction, sequence);
			}
			else
			{
				break;
			}
		}

		return reference;
	}
	
	public int ProjectedCharge(AbilityInstruction instruction, BasicSequence sequence)
	{
		var target = GetProjectedReference(instruction, sequence);
		if (target is IHasChargeConfig target1)
		{
			// This always reads in scope mode, whatever this element's mode field holds.
			return target1.ChargeConfig.GetCharge(ChargeReferralMode.scope, sequence).GetValue();
		}
		else if (target is IChargeReference target2)
		{
			return target2.GetCharge(ChargeReferralMode.scope, sequence).GetValue();
		}
		// instruction may be null, in which case nothing is logged and 0 is returned.
		instruction?.LogLine($"{name} did not succeed in referencing a charge target", LogType.unclean);
		return 0;
	}

	public override BasicSequence QueueSubSequence(BasicSequence parentSequence, Basic injectedObject = null)
	{
		// The as-cast relies on the queued sequence being an ActionElementSequenceChargeGrab;
		// otherwise the next line dereferences null.
		var grabberSequence = base.QueueSubSequence(parentSequence, injectedObject) as ActionElementSequenceChargeGrab;
		// The target is the injected object, not targetSource.
		grabberSequence.target = injectedObject;
		return grabberSequence;
	}

	public override BasicSequence InstantiateSequence()
	{
		var gameObject = new GameObject();
		var commandSequence = gameObject.AddComponent<ActionElementSequenceChargeGrab>();
		commandSequence.Source = this;
		return commandSequence;
	}

	public Charge GetCharge(ChargeReferralMode mode, BasicSequence sequence)
	{
		// With nothing grabbed, a new zero charge is created under the sequence and logged, so
		// callers still receive a Charge.
		if (!lastGrabbedCharge)
		{
			sequence.LogLine("Charge grabber did not have charge", LogType.unclean);
			Charge charge = Charge.Instantiate(sequence, 0);
			charge.LogLine("Charge grabber did not have charge, created charge", LogType.unclean);
			return charge;
		}
		
		// takeAway hands the charge over and clears it, so the next call gets a fresh zero charge.
		if (mode == ChargeReferralMode.takeAway)
		{
			Charge charge = lastGrabbedCharge;
			lastGrabbedCharge = null;
			return charge;
		}
		
		if (mode == ChargeReferralMode.duplicate)
		{
			// duplicate keeps the held charge and returns a copy; any other mode, such as scope,
			// returns the held charge itself.
			return lastGrabbedCharge.Duplicate(sequence);
		}
		
		return lastGrabbedCharge;
	}
}
