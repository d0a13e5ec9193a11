/*
 * Checks whether a status effect may be applied to an entity. The effect counts as illegal only
 * when the entity is a Module whose configuration lists it among its illegal status effects. The
 * target bucket comes from the injected object or, failing that, from statusEffectSource. That
 * object is followed through references until a bucket or a status-effect holder appears.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

public class ConditionStatusEffectLegal : Condition
{
    public Basic statusEffectSource;
    [SerializeField]
    [FormerlySerializedAs("statusEffectConfig")]
    private StatusEffectConfig _statusEffectConfig;

    /// <summary>
    /// A missing config is only logged here, and nothing stops Met from running afterwards.
    /// </summary>
    public override void Start()
    {
        base.Start();
        if (!((UnityEngine.Object)this._statusEffectConfig == (UnityEngine.Object)null))
            return;
        Debug.LogError((object)(this.name + " has no statusEffectConfig"), (UnityEngine.Object)this);
    }

    protected StatusEffectBucket GetStatusEffectBucket(
      BasicSequence sequence,
      Basic injectedObject = null)
    {
        Basic basic = (UnityEngine.Object)injectedObject != (UnityEngine.Object)null ? injectedObject : this.statusEffectSource;
        // Follows reference chains such as reference to reference to module. It stops early when
        // the current object is not a reference, and leaves that object to be classified by the
        // switch below.
        while (!(basic is StatusEffectBucket) && !(basic is IHasStatusEffects))
        {
            if (!(basic is IObjectReference objectReference))
                break;
            basic = objectReference.GetReference(sequence);
        }
        if ((UnityEngine.Object)basic == (UnityEngine.Object)null)
        {
            Debug.LogError((object)(this.name + " has no target"));
            return (StatusEffectBucket)null;
        }
        switch (basic)
        {
            case StatusEffectBucket statusEffectBucket:
                return statusEffectBucket;
            case IHasStatusEffects hasStatusEffects:
                return hasStatusEffects.StatusEffectBucket;
            default:
                Debug.LogError((object)(basic?.ToString() + " has faulty StatusEffectSource"));
                return (StatusEffectBucket)null;
        }
    }

    public override bool Met(BasicSequence sequence, Basic injectedObject = null)
    {
        StatusEffectBucket statusEffectBucket = this.GetStatusEffectBucket(sequence, injectedObject);
        // A missing bucket, or an owning entity that is not a Module, counts as legal.
        if ((bool)statusEffectBucket)
        {
            switch (statusEffectBucket.Entity)
            {
                case Module module:
                    return !module.Configuration.IllegalStatusEffects.Contains(this._statusEffectConfig);
            }
        }
        return true;
    }
}
