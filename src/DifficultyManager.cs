/*
 * Keeps the selected difficulty configuration and saves it in PlayerPrefs as its index in
 * DifficultyConfigurations. Awake restores the saved index or falls back to the first entry. The
 * setter saves the value and raises DifficultyChanged only when the value actually changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DifficultyManager : BasicManager<DifficultyManager>
{
    public List<DifficultyConfiguration> DifficultyConfigurations = new List<DifficultyConfiguration>();

    public const string DifficultyPlayerPrefsKey = "Difficulty";

    public override void Awake()
    {
        base.Awake();
        if (PlayerPrefs.HasKey(DifficultyPlayerPrefsKey))
        {
            // The saved int is used directly as a list index, so the order of
            // DifficultyConfigurations decides which difficulty a saved value restores.
            CurrentDifficultyConfiguration = DifficultyConfigurations[PlayerPrefs.GetInt(DifficultyPlayerPrefsKey)];
        }
        else
        {
            CurrentDifficultyConfiguration = DifficultyConfigurations[0];
        }
    }

    private DifficultyConfiguration _currentDifficultyConfiguration;

    public DifficultyConfiguration CurrentDifficultyConfiguration
    {
        get => _currentDifficultyConfiguration;
        set
        {
            if (_currentDifficultyConfiguration != value)
            {
                _currentDifficultyConfiguration = value;
                PlayerPrefs.SetInt(DifficultyPlayerPrefsKey, DifficultyConfigurations.IndexOf(_currentDifficultyConfiguration));
                DifficultyChanged?.Invoke();
            }
        }
    }

    public bool IsCurrentDifficultyAvailableInScope
    {
        get
        {
            // Only impossible difficulty can be unavailable, and only when the game scope
            // configuration disallows it. Every other difficulty counts as available.
            if (_currentDifficultyConfiguration.description == DifficultySettingDescription.impossible && !BasicManager<ScopeManager>.instance.GameScopeConfiguration.IsImpossibleDifficultyAvailable)
            {
                return false;
            }
            return true;
        }
    }
    
    public event System.Action DifficultyChanged;
}
