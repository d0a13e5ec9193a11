/*
 * Shows a unit's power as a row of pip objects, one per point of maximum power. The power config
 * is reached through the serialized superordinate visual, its represented object and that object's
 * IHasPowerConfig, and is resolved again on each access. Start hooks battle, death and
 * power-infliction events, sets the animator flag and builds the pips; OnDestroy unhooks the same
 * events.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;

public class PowerBar : UIElement, ISubordinateUI, IHasAnimator
{
    #region Properties

    public IRepresentation SuperordinateRepresentation
    {
        get { return _superordinateRepresentation as IRepresentation; }
    }

    public IRepresentable RepresentedObject
    {
        get { return SuperordinateRepresentation.RepresentedObject; }
    }

    public IHasPowerConfig IHasPowerConfig
    {
        get { return RepresentedObject as IHasPowerConfig; }
    }

    public PowerConfig PowerConfig
    {
        get { return IHasPowerConfig.PowerConfig; }
    }

    public Animator Animator
    {
        get { return animator; }
    }

    #endregion

    #region Fields

    [SerializeField]
    [FormerlySerializedAs("superordinateRepresentation")]
    private BasicVisual _superordinateRepresentation;
    
    public GameObject powerBarBitPrefab;

    public Transform layoutGroup;
    
    /// <summary>
    /// Pips in creation order, which is also their sibling order under layoutGroup;
    /// PowerBarBit.IsPowered treats the first CurrentPower entries as lit.
    /// </summary>
    public List<PowerBarBit> bits = new List<PowerBarBit>();

    [SerializeField]
    private Animator animator;

    #endregion
    
    #region Lifecycle
    
    /// <summary>
    /// Hidden outside a battle sequence, and also once the unit is dead if it carries HP. Units
    /// without HP stay visible throughout a battle.
    /// </summary>
    public override bool IsVisible()
    {
        // are we in battle state?
        if (BasicManager<BattleManager>.instance.CurrentBattleSequence == null)
        {
            return false;
        }

        if (IHasPowerConfig is IHasHPConfig)
        {
            // is the unit alive?
            if ((IHasPowerConfig as IHasHPConfig).HPConfig.IsDead)
            {
                return false;
            }
        }

        return true;
    }

    public override void Start()
    {
        base.Start();
        // setup events
        BasicManager<BattleManager>.instance.BattleChanged.AddListener(RefreshVisibility);

        if (IHasPowerConfig is IHasHPConfig)
        {
            (IHasPowerConfig as IHasHPConfig).HPConfig.DeathStateChanged += RefreshVisibility;
        }
        PowerConfig?.PowerInflictionChanged.AddListener(ExchangeValuesWithAnimator);
        if (Animator)
            Animator.keepAnimatorStateOnDisable = true;
        ExchangeValuesWithAnimator();
        RedrawBits();
    }

    /// <summary>
    /// PowerChanged is true whenever CurrentlyReceivingPower is non-zero, whether the inflicted
    /// amount is positive or negative.
    /// </summary>
    public void ExchangeValuesWithAnimator()
    {
        // Changed flag
        Animator.SetBool("PowerChanged", PowerConfig.CurrentlyReceivingPower != 0);
    }

    #endregion

    #region Power Bar Bits
    
    private void DestroyBits()
    {
        // Iterates a copy and clears the list right away. Unity defers Destroy, so when each pip's
        // OnDestroy later checks bits, it no longer finds itself there.
        foreach (PowerBarBit powerBarBit in bits.ToList())
        {
            Destroy(powerBarBit.gameObject);
        }
        bits.Clear();
    }

    protected void RedrawBits()
    {
        DestroyBits();
        if (!PowerConfig)
        {
            return;
        }

        // One pip per point of MaxPower, e.g. MaxPower 5 gives five pips; a MaxPower of zero or
        // less leaves the bar empty.
        for (int i = 0; i < PowerConfig.MaxPower; i++)
        {
            CreatePowerBarBit();
        }
        ExchangeValuesWithAnimator();
    }

    protected void CreatePowerBarBit()
    {
        GameObject powerBarBit = Instantiate<GameObject>(powerBarBitPrefab, layoutGroup);
        // Resets the local transform so every pip starts at the layout group's origin with
        // identity rotation and unit scale, whatever values the prefab holds.
        powerBarBit.transform.localPosition = Vector3.zero;
        powerBarBit.transform.localRotation = Quaternion.Euler(Vector3.zero);
        powerBarBit.transform.localScale = Vector3.one;
        // set up lookup reference for power bit object
        PowerBarBit powerBarBitComponent = powerBarBit.GetComponent<PowerBarBit>();
        // Set right after Instantiate and before the pip's Start runs, because Start reads
        // PowerConfig through this reference.
        powerBarBitComponent.powerBar = this;
        bits.Add(powerBarBitComponent);
    }

    #endregion

    #region Tear Down

    public override void OnDestroy()
    {
        base.OnDestroy();
        PowerConfig?.PowerInflictionChanged.RemoveListener(ExchangeValuesWithAnimator);
        if (BasicManager<BattleManager>.IsInstanceValid)
        {
            BasicManager<BattleManager>.instance.BattleChanged.RemoveListener(RefreshVisibility);
        }
        if (IHasPowerConfig is IHasHPConfig)
        {
            (IHasPowerConfig as IHasHPConfig).HPConfig.DeathStateChanged -= RefreshVisibility;
        }
    }
    #endregion
}
