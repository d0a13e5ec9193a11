/*
 * A Wire's physical representation that exposes its serialized Animator through IHasAnimator. On
 * Start, it reparents itself under the module rack's UI before the base setup runs.
 */
using UnityEngine;

public class WireUI : RepresentationPhysical, IHasAnimator
{
    [SerializeField] protected Animator animator;

    public Wire Wire() => RepresentedObject as Wire;
    public Animator Animator => animator;

    #region StatusEffectObject Methods

    public override void Start()
    {
        transform.SetParent(Wire().wiringConfig.moduleRack.rackUI.transform);
        base.Start();
    }

    public void ExchangeValuesWithAnimator()
    {
        
    }

    #endregion
}
