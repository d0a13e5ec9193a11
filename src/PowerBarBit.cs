/*
 * A single pip of a PowerBar that uses animator flags to show whether it is lit, whether power is
 * being inflicted and whether the bar is full. It refreshes on every power value or infliction
 * change and removes itself from the bar's list when destroyed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PowerBarBit : UIElement, IHasAnimator
{
    #region Fields

    public PowerBar powerBar;

    [SerializeField]
    private Animator animator;

    #endregion

    #region Properties

    public PowerConfig PowerConfig
    {
        get { return powerBar.PowerConfig; }
    }

    public Animator Animator
    {
        get { return animator; }
    }

    #endregion

    #region Custom Methods

    /// <summary>
    /// True when this pip is among the first CurrentPower entries of the bar's list; with
    /// CurrentPower 3, pips at indices 0 to 2 are powered and index 3 is not.
    /// </summary>
    public bool IsPowered()
    {
        return powerBar.bits.Take(PowerConfig.CurrentPower).Contains(this);
    }

    #endregion

    #region Lifecycle

    public override void Start()
    {
        base.Start();
        PowerConfig?.PowerValueChanged.AddListener(ExchangeValuesWithAnimator);
        PowerConfig?.PowerInflictionChanged.AddListener(ExchangeValuesWithAnimator);
        if (Animator)
            Animator.keepAnimatorStateOnDisable = true;
        ExchangeValuesWithAnimator();
    }

    public void ExchangeValuesWithAnimator()
    {
        // Unpowered bit indicator
        Animator.SetBool("isUnpowered", IsPowered() ? false : true);
        // Incoming Infliction indicator
        Animator.SetBool("isInflicted", PowerConfig.CurrentlyReceivingPower != 0);
        // Full power indicator
        Animator.SetBool("isFull", PowerConfig.IsAtMaxPower);
    }

    #endregion
    #region Tear Down

    public override void OnDestroy()
    {
        base.OnDestroy();
        PowerConfig.PowerValueChanged.RemoveListener(ExchangeValuesWithAnimator);
        PowerConfig.PowerInflictionChanged.RemoveListener(ExchangeValuesWithAnimator);
        // Skipped when the bar has already cleared its list in DestroyBits.
        if (powerBar && powerBar.bits.Contains(this))
        {
            powerBar.bits.Remove(this);
        }
    }

    #endregion
}
