/*
 * One segment of a GravBar, driving its own Animator from the bar's charge config through a power
 * value of 1, -1 or 0 and a Flash flag. Every charge lookup goes through gravBar, so that
 * reference must be set before Start. The segment updates the animator on infliction changes and
 * resizes its preferred width on charge-value changes. Both hooks are removed in OnDestroy.
 */
using System;
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using System.Linq;
using DG.Tweening;
using TMPro;

public class GravBarBit : UIElement, IHasAnimator
{
	public GravBar gravBar;
	public GravitonChargeConfig ChargeConfig { get { return gravBar.ChargeConfig; } }
    
    [SerializeField] private Animator animator;
    public Animator Animator { get { return animator; } }

    public bool IsPoweredPositive()
    {
        // Powered when the charge is positive and the bit is among the first |charge| positive
        // bits. With charge 5, all five created bits qualify.
        return ChargeConfig.CurrentChargeValue > 0 && gravBar.bitsPositive.Take(Mathf.Abs(ChargeConfig.CurrentChargeValue)).Contains(this);
    }

    public bool IsPoweredNegative()
    {
        return ChargeConfig.CurrentChargeValue < 0 && gravBar.bitsNegative.Take(Mathf.Abs(ChargeConfig.CurrentChargeValue)).Contains(this);
    }

    public bool ShouldFlash()
    {
        // With threshold t = ||charge| - |incoming||, a bit flashes when its index in either list
        // is at least t. IndexOf gives -1 for the other list, which never passes. For charge 4 and
        // incoming 1, t is 3, so only positive bit index 3 flashes.
        return (gravBar.bitsNegative.IndexOf(this) >= Mathf.Abs(Mathf.Abs(ChargeConfig.CurrentChargeValue) - Mathf.Abs(ChargeConfig.CurrentlyReceivingCharge))) || !(gravBar.bitsPositive.IndexOf(this) < Mathf.Abs(Mathf.Abs(ChargeConfig.CurrentChargeValue) - Mathf.Abs(ChargeConfig.CurrentlyReceivingCharge)));
    }

    public override void Start() 
	{
		base.Start();
		
		ChargeConfig.ChargeInflictionChanged.AddListener(ExchangeValuesWithAnimator);
		ChargeConfig.ChargeValueChanged += RefreshMinimumWidth;
		
		if (Animator) 
		{
			Animator.keepAnimatorStateOnDisable = true;
		}

		ExchangeValuesWithAnimator();
		RefreshMinimumWidth();
    }
    
    public void RefreshMinimumWidth() 
    {
		// The preferred width shrinks as bits grow more numerous: |charge| 0 to 2 gives 6, 3 to 4
		// gives 5, and 5 or more gives 4. A charge of -4 gives 5.
		if (Mathf.Abs(ChargeConfig.CurrentChargeValue) < 3) 
		{
			layoutElement.preferredWidth = 6;
		}
		else if (Mathf.Abs(ChargeConfig.CurrentChargeValue) < 5) 
		{
			layoutElement.preferredWidth = 5;
		}
		else 
		{
			layoutElement.preferredWidth = 4;
		}
    }

	public void ExchangeValuesWithAnimator()
	{
        Animator.SetBool("Flash", ShouldFlash());
		if (IsPoweredPositive())
		{
			Animator.SetInteger("power", 1);
		}
		else if (IsPoweredNegative())
        {
			Animator.SetInteger("power", -1);
        }
        else
        {
			Animator.SetInteger("power", 0);
        }
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		ChargeConfig.ChargeInflictionChanged.RemoveListener(ExchangeValuesWithAnimator);
		ChargeConfig.ChargeValueChanged -= RefreshMinimumWidth;
	}
}
