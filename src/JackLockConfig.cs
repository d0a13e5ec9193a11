/*
 * A jack refuses wiring when hard-locked, when it or its wired partner has raw colour viral, or
 * when its module has a cooldown or out-of-order status.
 */
using UnityEngine;

public class JackLockConfig : BasicConfig
{
    public bool IsHardLocked = false;
    public Jack Jack => Entity as Jack;

    public bool CannotBeWired()
    {
        return IsHardLocked || Jack.colorConfig.ColorRaw == JackColor.viral || (Jack.pluggingConfig.Wire && Jack.pluggingConfig.Wire.Other(Jack) && Jack.pluggingConfig.Wire.Other(Jack).colorConfig.ColorRaw == JackColor.viral) || Jack.Module.StatusEffectBucket.HasStatusEffect("status-modulecooldown") || Jack.Module.StatusEffectBucket.HasStatusEffect("status-moduleoutoforder");
    }
}
