/*
 * Tracks an entity's current and maximum power, clamping current power to 0..MaxPower and raising
 * PowerValueChanged when either changes. CurrentlyReceivingPower records the last incoming charge
 * and raises PowerInflictionChanged. Charge inflictions arrive through InflictWith, which also
 * notifies the battle screen and the hook manager. The save methods store current and max power.
 */
using UnityEngine;
using UnityEngine.Events;

public class PowerConfig : BasicConfig, ISerializable
{
	public UnityEvent PowerValueChanged = new UnityEvent();

	public UnityEvent PowerInflictionChanged = new UnityEvent();

	[SerializeField]
	private int currentPower;

	[SerializeField]
	private int _maxPower;

	[SerializeField]
	private int _currentlyReceivingPower;

	public int CurrentPower
	{
		get
		{
			return currentPower;
		}
		set
		{
			currentPower = Mathf.Clamp(value, 0, MaxPower);
			PowerValueChanged.Invoke();
		}
	}

	public int MaxPower
	{
		get
		{
			return _maxPower;
		}
		set
		{
			_maxPower = value;
			PowerValueChanged.Invoke();
		}
	}

	public int CurrentlyReceivingPower
	{
		get
		{
			return _currentlyReceivingPower;
		}
		set
		{
			_currentlyReceivingPower = value;
			PowerInflictionChanged.Invoke();
		}
	}

	public bool IsAtMaxPower => CurrentPower >= MaxPower;

	public void InflictWith(InflictionSequenceCharge inflictionSequence, InflictionCharge infliction)
	{
		// A missing charge is logged and ignored, and a zero charge changes nothing.
		if (!infliction.Charge)
		{
			UnityEngine.Debug.LogError("[PowerConfig] Incoming infliction is missing charge", this);
		}
		else if (infliction.Charge.GetValue() != 0)
		{
			if (Entity is ICombatant)
			{
				BasicManager<ScreenManager>.instance.battleScreen.CreateInflictionMarker(inflictionSequence as InflictionSequence);
			}
			// The received value is stored negated. For example, a charge of +3 records -3 and
			// raises CurrentPower by 3, clamped to MaxPower.
			CurrentlyReceivingPower = infliction.Charge.GetValue() * -1;
			CurrentPower += infliction.Charge.GetValue();
			// Only positive charges fire onMightRaise.
			if (infliction.Charge.GetValue() > 0)
			{
				BasicManager<HookManager>.instance.onMightRaise.Invoke(inflictionSequence);
			}
		}
	}

	public void EstablishFromDataObject(DataObject dataObject)
	{
		DataObjectPowerConfig dataObjectPowerConfig = dataObject as DataObjectPowerConfig;
		// Max power is restored first, so current power is clamped against the saved max value.
		MaxPower = dataObjectPowerConfig.maxPower;
		CurrentPower = dataObjectPowerConfig.currentPower;
	}

	public DataObject ToDataObject(DataObject dataObject)
	{
		(dataObject as DataObjectPowerConfig).currentPower = CurrentPower;
		(dataObject as DataObjectPowerConfig).maxPower = MaxPower;
		return dataObject;
	}
}
