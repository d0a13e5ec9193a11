/*
 * Tracks an entity's current and maximum hit points, a dead flag, and the size of the damage or
 * healing being received. InflictWith routes damage to Wound and healing to Heal, and both clamp
 * HP to the range 0 to maxHP. Wound queues the death action when HP reaches 0 and records stats.
 * maxHP is recomputed from baseMaxHP through RefreshMaxHP, which also runs when a module rack
 * changes composition, from Start until OnDestroy. Events report changes to HP, maximum HP and
 * death state, and the data-object methods save and restore this state.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

// A configuration that enables something to have an HP Bar
public class HPConfig : BasicConfig, ISerializable, IHasFMODSound
{
    /// <summary>
    /// The setter does no clamping; Wound, Heal and RefreshMaxHP keep it within 0 and maxHP.
    /// </summary>
    [SerializeField]
    [FormerlySerializedAs("currentHP")]
    private int _currentHP = 0;

    /// <summary>
    /// Source value for maxHP; only RefreshMaxHP copies it across.
    /// </summary>
    public ValueObject baseMaxHP;
    public int maxHP;

    [SerializeField]
    [FormerlySerializedAs("isDead")]
    protected bool _isDead = false;

    /// <summary>
    /// Negative while damage is incoming and positive for healing, as set by InflictWith.
    /// </summary>
    [SerializeField]
    protected int currentlyReceivingDamageHealing = 0;

    /// <summary>
    /// What to do upon reaching 0 HP
    /// </summary>
	public Action deathAction;

    [SerializeField]
    private FMODSoundConfig fMODSoundConfig;

    // ================= Properties =================

    public IHasHPConfig IHasHPConfig => Entity as IHasHPConfig;

    // ================= Accessors =================

    public UnityEvent HPInflictionChanged = new UnityEvent();

    public int CurrentHP
    {
        
        get { return _currentHP; }
        // Raises CurrentHPChanged on every assignment, even when the value is unchanged.
        set {
            
            _currentHP = value;

            // Fire Event
            CurrentHPChanged?.Invoke();
        }
    }

    // ================= Events =================

    public event System.Action CurrentHPChanged;

    /// <summary>
    /// Lowers current HP when the new maximum is below it: max 10 to 8 with 9 HP leaves 8 HP.
    /// MaxHPChanged fires only when the maximum differs.
    /// </summary>
    public void RefreshMaxHP()
	{
        int savedValue = maxHP;

		maxHP = baseMaxHP.GetValue();
        if (CurrentHP > maxHP)
        {
            SetCurrentHPToMaxHP();
        }
           
        if (savedValue != maxHP)
        {
            MaxHPChanged?.Invoke();
		}
        
	}

    public event System.Action MaxHPChanged;

    public bool IsDead
    {
        get { return _isDead; }
        // Events fire only on a real change; the battle-manager notices expect a BattleManager
        // instance to exist.
        set {
            
            if (_isDead != value)
            {
                _isDead = value;

                // Fire Event
                DeathStateChanged?.Invoke();
                BasicManager<BattleManager>.instance.BattleChanged.Invoke();
                BasicManager<BattleManager>.instance.BattleCompositionChanged.Invoke();
            }

        } 
    }

    public int CurrentlyReceivingDamageHealing
    {
        get { return currentlyReceivingDamageHealing; }
        set
        {
            currentlyReceivingDamageHealing = value;
            HPInflictionChanged.Invoke();
        }
    }

    public event System.Action DeathStateChanged;

    
    public FMODSoundConfig SoundConfig => fMODSoundConfig;

    // ================= Methods =================

    /// Get the HP of this object as a percentage
    public float Percent()
	{
		// Float division, so a maxHP of 0 gives infinity or NaN rather than an exception.
		return (float)CurrentHP / (float)maxHP;
	}

	/// How much HP is this object missing?
	public int MissingHP()
	{
		return maxHP - CurrentHP;
	}

	/// Is this object wounded?
	public bool IsWounded()
	{
		return CurrentHP < maxHP;
    }

    /// <summary>
    /// Exact match: with maxHP 5 and 2 HP it is true, but it is false for maxHP 2 at 2 HP.
    /// IsCritical works the same way with 1 HP.
    /// </summary>
    public bool IsLow()
    {
        return maxHP > 2 && CurrentHP == 2;
    }

    public bool IsCritical()
    {
        return maxHP > 1 && CurrentHP == 1;
    }

    /// <summary>
    /// Subscribes RefreshMaxHP to the module rack; OnDestroy removes the same listener.
    /// </summary>
    public override void Start()
	{
		base.Start();

		/// Placed in start so that it happens after everything has been initialized in Awake or Start
		if (IHasHPConfig is IHasModuleRack module)
		{
			module.ModuleRack.moduleCompositionChanged.AddListener(RefreshMaxHP);
		}
	}
    
	/// <summary>
	/// Only damage and healing types have an effect; any other infliction type is ignored here.
	/// </summary>
	public void InflictWith(InflictionSequenceCharge inflictionSequence, InflictionCharge infliction)
	{
        if (!infliction.Charge )
        {
            Debug.LogError("[HPConfig] Incoming infliction is missing charge", this);
            return;
        }

        if (IHasHPConfig is ICombatant)
        {
            BasicManager<ScreenManager>.instance.battleScreen.CreateInflictionMarker(inflictionSequence);
        }

        if (infliction.Type == InflictionChargeType.damage)
		{
			CurrentlyReceivingDamageHealing = Mathf.Abs(infliction.Charge.GetValue()) * -1;
            Wound(infliction.Charge, inflictionSequence);
		}
		else if (infliction.Type == InflictionChargeType.healing)
		{
            CurrentlyReceivingDamageHealing = Mathf.Abs(infliction.Charge.GetValue());
            Heal(infliction.Charge, inflictionSequence);
		}
	}

	public void Wound(Charge charge, BasicSequence parentSequence)
	{
		int hpBeforeWound = CurrentHP;
		// The charge's magnitude is subtracted and the result is floored at 0: 2 HP hit by 5
		// leaves 0.
		CurrentHP = Mathf.Max(0, CurrentHP - Mathf.Abs(charge.GetValue()));

        if (charge.GetValue() > 0)
        {
			SoundConfig?.Play("wound");
        }

        // The death action is queued each time a wound leaves HP at 0, even if HP was already 0.
        // This method does not set IsDead.
        if (CurrentHP <= 0)
		{
			deathAction.QueueSubSequence(parentSequence);
		}
		if (IHasHPConfig is IHasSquad hasSquad)
		{
			// HP actually lost, so overkill is excluded: 2 HP hit by 5 gives 2.
			int finalWoundValue = hpBeforeWound - CurrentHP;
			if (hasSquad.IsEnemy())
			{
				// Enemy stats count the full charge magnitude, overkill included, while the ally
				// branch below counts finalWoundValue.
				BasicManager<StatsManager>.instance.DamageDealtToEnemies.Increment(Mathf.Abs(charge.GetValue()));
			}
			else
			{
				BasicManager<StatsManager>.instance.DamageReceived.Increment(finalWoundValue);
			}
		}
		// Fired for every wound, whatever the entity.
		BasicManager<HookManager>.instance.onCharacterWound.Invoke(parentSequence);
	}

	public void Revive()
	{
		IsDead = false;
	}

	public void Heal(Charge incomingCharge, BasicSequence sequence = null)
	{
      // Dead entities are not healed; otherwise the heal sound plays and HP rises by the charge's
      // magnitude, capped at maxHP.
      if (!IsDead)
        {
            SoundConfig?.Play("heal");
            CurrentHP = Mathf.Min(maxHP, CurrentHP + Mathf.Abs(incomingCharge.GetValue()));
            if (IHasHPConfig is IHasSquad hasSquad)
            {
                if (!hasSquad.IsEnemy())
                {
                    // Records the raw charge value, not the HP actually gained after the cap.
                    BasicManager<StatsManager>.instance.PointsHealed.Increment(incomingCharge.GetValue());
                }
            }
        }
	}

    
	public void SetCurrentHPToMaxHP()
	{
		CurrentHP = maxHP;
	}

	/// <summary>
	/// Removes the listener added in Start so a destroyed config is no longer called.
	/// </summary>
	public override void OnDestroy()
	{
		base.OnDestroy();
		if(IHasHPConfig is IHasModuleRack module)
		{
			module.ModuleRack.moduleCompositionChanged.RemoveListener(RefreshMaxHP);
		}
	}

    public void EstablishFromDataObject(DataObject dataObject)
    {
        var hpConfig = dataObject as DataObjectHPConfig;

        // The loaded current HP is assigned after RefreshMaxHP, so the refresh does not clip it;
        // it is stored unclamped.
        IsDead = hpConfig.isDead;
        baseMaxHP.Value = hpConfig.maxHPValue.value;
        RefreshMaxHP();
        CurrentHP = hpConfig.currentHP;
    }

    public DataObject ToDataObject(DataObject dataObject)
    {
        (dataObject as DataObjectHPConfig).isDead = IsDead;
        (dataObject as DataObjectHPConfig).currentHP = CurrentHP;
        (dataObject as DataObjectHPConfig).maxHPValue = baseMaxHP.ToDataObject(new DataObjectValue()) as DataObjectValue;
        // Saves baseMaxHP rather than the derived maxHP, which loading rebuilds through
        // RefreshMaxHP.
        return dataObject;
    }
}
