/*
 * Stores the color-blind mode flag in PlayerPrefs and raises ColorBlindModeChanged on every
 * assignment, even when the value does not change.
 */
using System;
using UnityEngine;

public class AccessibilityManager : BasicManager<AccessibilityManager>
{
    private const string ColorBlindModeEnabledPlayerPrefsKey = "ColorBlindModeEnabled";
    
    public bool IsColorBlindModeEnabled
    {
        // Any stored value above zero counts as enabled, and a missing key reads as 0, so the mode
        // starts off.
        get => PlayerPrefs.GetInt(ColorBlindModeEnabledPlayerPrefsKey, 0) > 0;
        set
        {
            PlayerPrefs.SetInt(ColorBlindModeEnabledPlayerPrefsKey, value ? 1 : 0);
            ColorBlindModeChanged?.Invoke();
        }
    }

    public event System.Action ColorBlindModeChanged;
}
