/*
 * Tints the graviton icon from its bar's charge config, refreshing on charge-infliction and
 * charge-value events from Start until OnDestroy. Incoming charge decides first: positive gives
 * decelerating and negative gives accelerating. With none incoming, the stored value's sign picks
 * decelerated or accelerated, and zero gives the regular color.
 */
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using DG.Tweening;
using TMPro;

public class GravBarIcon : BasicIcon
{
    public GravBar gravBar;
    /// <summary>
    /// gravBar must be assigned before Start, since every read goes through it.
    /// </summary>
    public GravitonChargeConfig ChargeConfig { get { return gravBar.ChargeConfig; } }

    public Color colorRegular;
    public Color colorDecelerating;
    public Color colorDecelerated;
    public Color colorAccelerating;
    public Color colorAccelerated;

    public override void Start()
    {
        base.Start();

        ChargeConfig.ChargeInflictionChanged.AddListener(RefreshColor);
        ChargeConfig.ChargeValueChanged += RefreshColor;
    }

    protected void RefreshColor()
    {
        if (ChargeConfig.CurrentlyReceivingCharge > 0)
        {
            image.color = colorDecelerating;
        }
        else if (ChargeConfig.CurrentlyReceivingCharge < 0)
        {
            image.color = colorAccelerating;
        }
        else if (ChargeConfig.CurrentChargeValue > 0)
        {
            image.color = colorDecelerated;
        }
        else if (ChargeConfig.CurrentChargeValue < 0)
        {
            image.color = colorAccelerated;
        }
        else
        {
            image.color = colorRegular;
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        ChargeConfig.ChargeInflictionChanged.RemoveListener(RefreshColor);
        ChargeConfig.ChargeValueChanged -= RefreshColor;
    }
}
