/*
 * Draws a holder's graviton charge as a row of bit elements. Bits are spawned from a prefab under
 * the positive or the negative layout group, depending on the sign of the charge. Start draws the
 * bits and hooks the charge-value, charge-infliction, battle-change and death-state events, and
 * OnDestroy removes the same hooks. Every redraw destroys all existing bits and spawns fresh ones.
 * The Animator's GravChanged flag tracks whether charge is currently being received.
 */
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using System.Linq;
using DG.Tweening;
using TMPro;

public class GravBar : UIElement, ISubordinateUI, IHasAnimator
{
	[FormerlySerializedAs("superordinateRepresentation")]
	[SerializeField] private BasicVisual _superordinateRepresentation;
	public IRepresentation SuperordinateRepresentation { get { return _superordinateRepresentation as IRepresentation; } }
	public IRepresentable RepresentedObject { get { return SuperordinateRepresentation.RepresentedObject; } }
	/// <summary>
	/// The property shares its interface's name. The represented object must implement that
	/// interface, or ChargeConfig below throws.
	/// </summary>
	public IHasChargeConfig IHasChargeConfig { get { return RepresentedObject as IHasChargeConfig; } }
	public GravitonChargeConfig ChargeConfig { get { return IHasChargeConfig.ChargeConfig; } }

	public List<GravBarBit> bitsPositive = new List<GravBarBit>();
	public List<GravBarBit> bitsNegative = new List<GravBarBit>();
	public GameObject gravBarBitPrefab;
	public Transform layoutGroupPositive;
	public Transform layoutGroupNegative;

	[SerializeField] private Animator animator;
	public Animator Animator { get { return animator; } }

	public override bool IsVisible() 
	{
		// The bar requires a battle that is not in its after-battle phase and a nonzero charge.
		// Holders without an HP config count as alive, and a dead holder hides the bar.
		return base.IsVisible() && BasicManager<BattleManager>.instance.CurrentBattle != null && BasicManager<BattleManager>.instance.CurrentBattle.battleSequence.BattlePhase != BattlePhase.afterBattle && ChargeConfig.CurrentChargeValue != 0 && (!(IHasChargeConfig is IHasHPConfig) || !(IHasChargeConfig as IHasHPConfig).HPConfig.IsDead);
	}

	public override void Start() 
	{
		base.Start();

		RedrawBits();

		BasicManager<BattleManager>.instance.BattleChanged.AddListener(RefreshVisibility);
		// Charge events are hooked only when a charge config is present.
		if (ChargeConfig)
		{
			ChargeConfig.ChargeValueChanged += RedrawBits;
			ChargeConfig.ChargeValueChanged += RefreshVisibility;
			ChargeConfig.ChargeInflictionChanged.AddListener(ExchangeValuesWithAnimator);
		}

		if (IHasChargeConfig is IHasHPConfig)
		{
			(IHasChargeConfig as IHasHPConfig).HPConfig.DeathStateChanged += RefreshVisibility;
		}

		if (Animator)
		{
			// Keeps the animator's state across disable so bits and flags do not reset when the
			// bar is hidden.
			Animator.keepAnimatorStateOnDisable = true;
		}

		// Syncs the animator with the charge state present at startup.
		ExchangeValuesWithAnimator();
	}

	public void ExchangeValuesWithAnimator()
	{
		// True whenever incoming charge is nonzero, in either direction.
		animator.SetBool("GravChanged", ChargeConfig.CurrentlyReceivingCharge != 0);
	}

	private void DestroyBits()
	{
		// Iterates a copy. Destroy only takes effect at the end of the frame, so both lists are
		// cleared explicitly afterwards.
		foreach (GravBarBit gravBarBit in bitsPositive.ToList())
		{
			Destroy(gravBarBit.gameObject);
		}

		foreach (GravBarBit gravBarBit in bitsNegative.ToList())
		{
			Destroy(gravBarBit.gameObject);
		}

		bitsPositive.Clear();
		bitsNegative.Clear();
	}

	public void RedrawBits()
	{
		DestroyBits();

		if (ChargeConfig.CurrentChargeValue > 0)
		{
			// Positive bits are capped at 12 and negative bits at 10. A charge of 15 draws 12
			// positive bits, -4 draws 4 negative bits, and 0 draws none.
			for (int i = 0; i < Mathf.Min(ChargeConfig.CurrentChargeValue, 12); i++)
			{
				CreateGravBarBitPositive();
			}
		}
		else if (ChargeConfig.CurrentChargeValue < 0)
		{
			for (int i = 0; i < Mathf.Min(Mathf.Abs(ChargeConfig.CurrentChargeValue), 10); i++)
			{
				CreateGravBarBitNegative();
			}
		}

		// Called after the bits exist so the animator sees the new charge state.
		ExchangeValuesWithAnimator();
	}

	protected void CreateGravBarBitPositive()
	{
		GameObject newGameObject = Instantiate(gravBarBitPrefab, layoutGroupPositive);
		// Resets the local transform so the layout group alone positions and sizes the bit.
		newGameObject.transform.localPosition = Vector3.zero;
		newGameObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
		newGameObject.transform.localScale = Vector3.one;

		GravBarBit gravBarBit = newGameObject.GetComponent<GravBarBit>();
		bitsPositive.Add(gravBarBit);
		// The bit reads all charge data through this back-reference. It is set here, before Unity
		// calls the bit's Start.
		gravBarBit.gravBar = this;
	}

	protected void CreateGravBarBitNegative()
	{
		GameObject newGameObject = Instantiate(gravBarBitPrefab, layoutGroupNegative);
		newGameObject.transform.localPosition = Vector3.zero;
		newGameObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
		newGameObject.transform.localScale = Vector3.one;

		GravBarBit gravBarBit = newGameObject.GetComponent<GravBarBit>();
		bitsNegative.Add(gravBarBit);
		gravBarBit.gravBar = this;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		if (BasicManager<BattleManager>.IsInstanceValid)
		{
			BasicManager<BattleManager>.instance?.BattleChanged.RemoveListener(RefreshVisibility);
		}
		if (ChargeConfig)
		{
			ChargeConfig.ChargeValueChanged -= RedrawBits;
			ChargeConfig.ChargeValueChanged -= RefreshVisibility;
			ChargeConfig.ChargeInflictionChanged.RemoveListener(ExchangeValuesWithAnimator);
		}

		if (IHasChargeConfig is IHasHPConfig)
		{
			(IHasChargeConfig as IHasHPConfig).HPConfig.DeathStateChanged -= RefreshVisibility;
		}
	}
}
