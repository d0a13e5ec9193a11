/*
 * Waits out a wound's pre-resolution delay, resolves its subsequences and then waits an optional
 * extra duration. HP is only read into a local here and is not changed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActionElementSequenceWound : ActionElementSequence
{
	public HPConfig hPConfig;
	public Charge charge;
	public float duration;
	
	/// <summary>
	/// This reads the HPConfig from the ActionElementWound element, not from the hPConfig field.
	/// </summary>
	public HPConfig HPConfig => (ActionElement as ActionElementWound).hPConfig;
	public Basic Entity() {
		return HPConfig.Entity;
	}
	public Character Character() {
		return Entity() as Character;
	}
	
	public override void Start()
	{
		base.Start();
		// The charge is known only when the wound was queued with one.
		name = "Wound  " + HPConfig.Entity.Code + (charge ? " by " + charge.value.ToString() : "");
	}
	
	protected override IEnumerator Content()
	{
		int currentHP = HPConfig.CurrentHP;
		
		if (Timing().beforeResolution > 0)
        {
            yield return StartCoroutine(BasicManager<TimingManager>.instance.WaitForSeconds(Timing().beforeResolution));
        }
		
		if (subSequences.Count > 0)
        {
            yield return StartCoroutine(ResolveSubsequences());
        }
		
		// duration is an extra wait in seconds after the subsequences, and 0 or less skips it.
		if (duration > 0)
        {
            yield return StartCoroutine(BasicManager<TimingManager>.instance.WaitForSeconds(duration));
        }
	}
}
