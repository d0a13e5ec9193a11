/*
 * Icon shown only while the linked power bar's config is at maximum power, and checked again
 * whenever the power value changes.
 */
using UnityEngine;

public class PowerBarIconFull : BasicIcon
{
    public PowerBar powerBar;

    public override void Start()
    {
        base.Start();
        powerBar.PowerConfig.PowerValueChanged.AddListener(RefreshVisibility);
    }

    public override bool IsVisible()
    {
        return powerBar.PowerConfig.IsAtMaxPower;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        powerBar.PowerConfig.PowerValueChanged.RemoveListener(RefreshVisibility);
    }
}
