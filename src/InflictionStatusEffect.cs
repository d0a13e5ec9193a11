/*
 * An infliction that applies a status effect, holding the effect's config, an optional instance
 * and an infliction mode. Both property setters rebuild the asset name.
 */
using System;
using UnityEngine;

[Serializable]
public class InflictionStatusEffect : Infliction
{
    public StatusEffectConfig StatusEffectConfig;
    [SerializeField] protected StatusEffect _statusEffectInstance;

    [SerializeField] protected StatusEffectInflictionMode _inflictionMode;
    
    #region Action
    public StatusEffect StatusEffectInstance
    {
        get => _statusEffectInstance;
        set
        {
            _statusEffectInstance = value;
            RefreshName();
        }
    }

    public StatusEffectInflictionMode InflictionMode
    {
        get => _inflictionMode;
        set
        {
            _inflictionMode = value;
            RefreshName();
        }
    }
    #endregion

    #region Refresh Name
    public override void RefreshName()
    {
        // The name is rebuilt from scratch each time, so repeated setter calls never pile text
        // onto it.
        name = "Infliction Status " + _inflictionMode;
        if (_statusEffectInstance)
        {
            name += _statusEffectInstance.name;
        }
    }
    #endregion
}
