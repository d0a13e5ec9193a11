/*
 * Base hook for a status effect visual: visible by default, with empty lifecycle and animator
 * methods for subclasses to override.
 */
using UnityEngine;

public class StatusEffectPhysicalVFXSpecificity : MonoBehaviour
{
    [SerializeField]
    protected StatusEffectPhysicalVFX _vfx;

    protected StatusEffect StatusEffect => _vfx.StatusEffect;

    public virtual bool IsVisible()
    {
        return true;
    }

    public virtual void Start()
    {
        
    }

    public virtual void ExchangeValuesWithAnimator()
    {
       
    }

    public virtual void OnDestroy()
    {
        
    }
}
