/*
 * Base for charm add-ons that can narrow visibility; by default they allow showing and do nothing
 * on Start or OnDestroy.
 */
using UnityEngine;

public abstract class StatusEffectCharmSpecificity : MonoBehaviour
{
    public StatusEffectCharm charm;
    public StatusEffect StatusEffect => charm.StatusEffect;
    public StatusEffectBucket StatusEffectBucket => StatusEffect.AttachedTo?.StatusEffectBucket;
    public virtual bool IsVisible()
    {
        return true;
    }
    public virtual void Start() { }
    public virtual void OnDestroy() { }
}
