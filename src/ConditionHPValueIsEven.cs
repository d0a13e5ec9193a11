using TimeLoop;
using UnityEngine;

/// <summary>
/// True when the target's current HP is even; zero counts as even.
/// </summary>
public class ConditionHPValueIsEven : Condition
{
    public Basic hpSource;

    /// <summary>
    /// Same resolution as ConditionHPValue: injection first, then hpSource, then references are
    /// followed.
    /// </summary>
    protected Basic GetReference(BasicSequence sequence, Basic injectedObject)
    {
        Basic basic;

        // Injection trumps.
        if (injectedObject != null)
        {
            // Plugging in IHasHPConfig
            basic = injectedObject;
        }
        else if (hpSource != null)
        {
            // Resolve reference instead.
            basic = hpSource;
        }
        else
        {
            // This likely hasn't happened, but prevents the next check (which is required if hpSource is Character.
            return null;
        }

        while (true)
        {
            if (basic is HPConfig)
            {
                // This is the desired state; it's a HPConfig
                break;
            }

            if (basic is IHasHPConfig)
            {
                // This is the desired state; it's a HPConfig holder
                break;
            }

            // Get Reference, only PlayerCharacter should use this
            IObjectReference objectReference = basic as IObjectReference;
            if (objectReference != null)
            {
                basic = objectReference.GetReference(sequence);
                continue;
            }

            break;
        }

        return basic;
    }

    public override bool Met(BasicSequence sequence, Basic injectedObject = null)
    {
        Basic basic = GetReference(sequence, injectedObject);

        if (!basic)
        {
            // The log tag reads ConditionHPValue even though this is the is-even check.
            Debug.LogError("[ConditionHPValue] No target", this);
            return false;
        }

        int currentHP;

        if (basic is HPConfig hpConfig)
        {
            currentHP = hpConfig.CurrentHP;
        }

        else if (basic is IHasHPConfig hasHPConfig)
        {
            currentHP = hasHPConfig.HPConfig.CurrentHP;
        }

        else
        {
            Debug.LogError("[ConditionHPValue] " + basic + " is of illegal target type", this);
            return false;
        }

        // Remainder = 0 === even number
        return currentHP % 2 == 0;
    }
}
