/*
 * Keeps an entity's gravitonic charge as a single Charge object, bounded by minCharge and
 * maxCharge, and applies incoming charge inflictions to it. An infliction runs through
 * InflictWith, which raises the before-event, resolves sub-sequences, then calls ReceiveCharge.
 * ReceiveCharge either breaks a module's crust or plays a sound and merges the charge through
 * AddCharge. Other code reads the stored charge through GetCharge, which can hand over the stored
 * object, a duplicate, or a fresh object that takes the value away. ChargeValueChanged is raised
 * after adds, removals and loads, and the data-object methods save and restore the value and upper
 * bound.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

[System.Serializable]
public class GravitonChargeConfig : BasicConfig, IChargeReference, ISerializable, IHasFMODSound
{
	/// <summary>
	/// The stored charge; it stays null until AddCharge, GetCharge or loading creates or adopts
	/// one.
	/// </summary>
	[SerializeField]
	protected Charge charge;
	/// <summary>
	/// Lower and upper bounds passed to Charge.Add and used to clamp a charge adopted by AddCharge;
	/// maxCharge also decides IsAtMaxCharge.
	/// </summary>
	public int minCharge;
	public int maxCharge;
	/// <summary>
	/// Value of the infliction being received, set by ReceiveCharge; the setter raises
	/// ChargeInflictionChanged.
	/// </summary>
	[SerializeField]
	[FormerlySerializedAs("currentlyReceivingCharge")]
	protected int _currentlyReceivingCharge = 0;
	public bool doesNotAffectTimeline = false;

	[SerializeField]
	private FMODSoundConfig fMODSoundConfig;

	public UnityEvent ChargeInflictionChanged = new UnityEvent();
	/// <summary>
	/// Raised by InflictWith before sub-sequences resolve; AfterChargeInfliction is raised once
	/// ReceiveCharge has finished.
	/// </summary>
	public UnityEvent<BasicSequence> BeforeChargeInfliction = new UnityEvent<BasicSequence>();
	[FormerlySerializedAs("ReceivedInflictionCharge")]
	public UnityEvent<BasicSequence> AfterChargeInfliction = new UnityEvent<BasicSequence>();

	public IHasChargeConfig IHasChargeConfig => Entity as IHasChargeConfig;
	
	/// <summary>
	/// Reads as 0 when no Charge object exists, so callers need no null check.
	/// </summary>
	public int CurrentChargeValue
	{
		get
		{
			if (charge)
			{
				return charge.GetValue();
			}
			return 0;
		}
	}

    // ================= Events =================

    public event System.Action ChargeValueChanged;

    // ================= Accessors =================

    public int CurrentlyReceivingCharge
	{
		get { return _currentlyReceivingCharge;}
		set {
            _currentlyReceivingCharge = value;
            ChargeInflictionChanged.Invoke();
		}
	}

	public FMODSoundConfig SoundConfig => fMODSoundConfig;

	/// <summary>
	/// Both arguments are ignored; the projection is simply the current value.
	/// </summary>
	public int ProjectedCharge(AbilityInstruction instruction, BasicSequence sequence)
	{
		return CurrentChargeValue;
	}

	/// <summary>
	/// False when there is no charge; otherwise true once the value reaches maxCharge or goes past
	/// it.
	/// </summary>
	public bool IsAtMaxCharge => charge && !(charge.GetValue() < maxCharge);

	/// <summary>
	/// A missing charge is created with value 0 first, so every mode has an object to work from.
	/// </summary>
	public Charge GetCharge(ChargeReferralMode mode, BasicSequence sequence)
	{
		
		if (!charge)
		{
			charge = Charge.Instantiate(sequence, 0);
		}
		
		// Take-away moves the value into a new object: with a stored value of 3, the caller gets a
		// new charge of 3 and the stored one drops to 0.
		if (mode == ChargeReferralMode.takeAway)
		{
			Charge newCharge = Charge.Instantiate(sequence, charge.GetValue());
			newCharge.LogLine("Taken away from " + IHasChargeConfig.Code, LogType.status);
			RemoveCharge();
			return newCharge;
		}
		else if (mode == ChargeReferralMode.duplicate)
		{
			return charge.Duplicate(sequence);
		}
		else
		{
			// Any other mode returns the stored object itself, so changes made by the caller act
			// on this config's charge.
			return charge;
		}
	}

    // ================= Methods =================

    public void RemoveCharge()
    {
        if (charge)
        {
            charge.SetValue(0);

            // Only combatants sit on the battle timeline, so only they tell it to refresh.
            if (IHasChargeConfig is ICombatant)
            {
                BasicManager<BattleManager>.instance.timeline.ConfigurationChanged.Invoke();
            }
            ChargeValueChanged?.Invoke();
        }
    }

	/// <summary>
	/// With a stored charge the incoming one is merged through Charge.Add. Without one the incoming
	/// object is adopted as the stored charge.
	/// </summary>
	public void AddCharge(Charge incomingCharge)
	{
		if (charge)
		{
			charge.Add(incomingCharge, minCharge, maxCharge);
		}
		else if (!charge && incomingCharge)
		{
			// The adopted charge is reparented under this object's transform.
			incomingCharge.transform.SetParent(transform);
            int chargeValue = incomingCharge.GetValue();
            charge = incomingCharge;
			// Clamps the adopted value: with bounds -3 and 3, an incoming 5 is stored as 3.
			charge.SetValue(Mathf.Clamp(chargeValue, minCharge, maxCharge));
			charge.LogLine("Set as charge of " + IHasChargeConfig.Code, LogType.status);
		}
		else
		{
			Debug.LogError("[GravitonChargeConfig] Incoming charge is missing", this);
		}

		// Raised on every path, including the error path where nothing changed.
		ChargeValueChanged?.Invoke();
    }

	/// <summary>
	/// Coroutine that resolves one charge infliction in order: marker, before-event, sub-sequences,
	/// ReceiveCharge, after-event, then refresh notices for modules or combatants.
	/// </summary>
	public IEnumerator InflictWith(InflictionSequenceCharge inflictionSequence, InflictionCharge infliction)
	{
		// Kickstart Charge Infliction Primitive
		if (IHasChargeConfig is ICombatant && IHasChargeConfig is IHasSquad)
		{
			BasicManager<ScreenManager>.instance.battleScreen.CreateInflictionMarker(inflictionSequence);
		}

		BeforeChargeInfliction.Invoke(inflictionSequence);
		// Process the infliction sequence like a subsequence and wait till it's finished
		if (inflictionSequence.subSequences.Count > 0)
		{
			// Waits until all sub-sequences are done, so they land before this charge is applied.
			yield return StartCoroutine(inflictionSequence.ResolveSubsequences());
		}

		// Here the charge is modified and any particular object specific behaviour is transpiring
		yield return StartCoroutine(ReceiveCharge(inflictionSequence, infliction.Charge));
        AfterChargeInfliction.Invoke(inflictionSequence);


        if (IHasChargeConfig is Module)
        {
            ModularScreen.instance.ModularStateChanged.Invoke();
        }
        else if (IHasChargeConfig is ICombatant)
        {
            BasicManager<BattleManager>.instance.timeline.ConfigurationChanged.Invoke();
            if (IHasChargeConfig is Character)
            {
                if (BasicManager<TutorialManager>.IsInstanceValid)
                {
                    BasicManager<TutorialManager>.instance.inflictionGravitonicChargeCount++;
                    // The tutorial window opens only on the first gravitonic infliction on a
                    // character, after a half-second wait.
                    if (BasicManager<TutorialManager>.instance.inflictionGravitonicChargeCount == 1  )
                    {
                        yield return new WaitForSeconds(0.5f);
                        BasicManager<TutorialManager>.instance.InstantiateTutorialWindow(BasicManager<TutorialManager>.instance.infoWindowGravCharge);
                    }
                }
            }
        }
    }

	/// <summary>
	/// Virtual so subclasses can change how the charge lands; callers wait on it as a coroutine.
	/// </summary>
	public virtual IEnumerator ReceiveCharge(BasicSequence sequence, Charge incomingCharge)
	{
		if (!incomingCharge)
		{
            Debug.LogError("[GravitonChargeCOnfig] Incoming infliction is missing charge", this);
			yield break;
		}

        CurrentlyReceivingCharge = incomingCharge.GetValue();
        Module module = IHasChargeConfig as Module;
        // A module with the crust status soaks a positive charge: the crust's remove action is
        // queued and no charge is added.
        if (module != null && module.StatusEffectBucket.HasStatusEffect("status-modulecrust") && incomingCharge.GetValue() > 0)
        {
			sequence.LogLine("Remove Crust on Module", LogType.status);
			// Get the action that removes the status
			module.StatusEffectBucket.GetStatusEffect("status-modulecrust").ActionBucket.actions.Find(x => x.Code == "remove").QueueSubSequence(sequence);
			module.CrustConfig().hasCrustBeenBrokenThisTurn = true;
		}
        else
        {
            // Sound depends on the signs. Same direction or from zero plays plus or minus, and
            // opposite signs dissipate: a current -2 hit by +1 plays gravDissipation. An incoming
            // 0 plays nothing.
            if (CurrentChargeValue >= 0 && incomingCharge.GetValue() > 0)
            {
                SoundConfig?.Play("gravPlus");
            }
            else if (CurrentChargeValue <= 0 && incomingCharge.GetValue() < 0)
            {
                SoundConfig?.Play("gravMinus");
            }
            else if (CurrentChargeValue < 0 && incomingCharge.GetValue() > 0)
            {
                SoundConfig?.Play("gravDissipation");
            }
            else if (CurrentChargeValue > 0 && incomingCharge.GetValue() < 0)
            {
                SoundConfig?.Play("gravDissipation");
            }

            AddCharge(incomingCharge);
            sequence.LogLine("Added charge " + incomingCharge.name, LogType.status);
        }

        yield break;
    }

	/// <summary>
	/// A 0 maxCharge in the data means "keep the current bound". The chargeValue branch creates a
	/// Charge object when there is none yet.
	/// </summary>
	public void EstablishFromDataObject(DataObject dataObject)
	{
		var chargeConfig = dataObject as DataObjectGravitonChargeConfig;

		if (chargeConfig.chargeValue != null)
		{
			// AddCharge here also raises ChargeValueChanged once before the loaded value is
			// applied.
			if (!charge) AddCharge(Charge.Instantiate(null, 0));
			charge.value.EstablishFromDataObject(chargeConfig.chargeValue);
		}

		// The upper bound is applied after the value is loaded.
		if (chargeConfig.maxCharge != 0)
		{
			maxCharge = chargeConfig.maxCharge;
		}

        ChargeValueChanged?.Invoke();
    }

	public DataObject ToDataObject(DataObject dataObject)
	{
		var chargeConfig = dataObject as DataObjectGravitonChargeConfig;
		if (charge)
		{
			chargeConfig.chargeValue = charge.value.ToDataObject(new DataObjectValue()) as DataObjectValue;
		}
		else
		{
			// With no charge a zero value is still written, so loading it later creates a Charge
			// object of 0.
			chargeConfig.chargeValue = new DataObjectValue();
			chargeConfig.chargeValue.value = 0;
		}
		chargeConfig.maxCharge = maxCharge;
		return dataObject;
	}
}

/// <summary>
/// Holds only a reference to a charge config and has no behaviour.
/// </summary>
[System.Obsolete("Can be removed")]
public class GravitonChargeProjection : MonoBehaviour
{
	public GravitonChargeConfig chargeConfig;
}
