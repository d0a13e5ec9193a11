/*
 * Base pip for module unlock bars. A subclass picks the unlock controller, and the pip compares
 * the number of unlocked modules with its own index in UnlockBar.Bits. Start subscribes to
 * progression changes and sets the animator flags at once; OnDestroy unsubscribes. UnlockBar must
 * be assigned before Start, as UnlockBarModulesGlobal.CreateBit does right after instantiating.
 */
using System;
using System.Linq;
using UnityEngine;

public abstract class ProgressBarBitUnlockModuleBasic : UIElement, IHasAnimator
{
    #region Properties

    public virtual BasicModuleUnlockController ModuleUnlockController { get; }
    public Animator Animator => animator; 
    
    #endregion

    #region Fields

    public UnlockBarModulesAbstract UnlockBar;
    [SerializeField]
    private Animator animator;
    
    #endregion

    #region Methods

    /// <summary>
    /// Because &amp;&amp; binds tighter than ||, the pip is powered in all-unlocked mode, or when
    /// more modules are unlocked than its index: with 3 unlocked, pips 0, 1 and 2 are powered.
    /// </summary>
    protected bool IsPowered()
    {
        // in 'all' mode, everything is unlocked
        return BasicManager<ScopeManager>.IsInstanceValid && BasicManager<ScopeManager>.instance.UnlockMode == UnlockMode.AllUnlocked || 
               ModuleUnlockController.ModuleUnlockData.Count(x => ModuleUnlockController.IsUnlocked(x.ModuleConfig)) > UnlockBar.Bits.IndexOf(this);
    }

    /// <summary>
    /// Marks the pip whose index equals the unlocked count, e.g. index 3 with 3 unlocked. It is
    /// never set in all-unlocked mode, without a scope manager, or when there are no unlock points.
    /// </summary>
    protected bool IsCurrentUnlock()
    {
        return BasicManager<ScopeManager>.IsInstanceValid
               && !(BasicManager<ScopeManager>.instance.UnlockMode == UnlockMode.AllUnlocked)
               && ModuleUnlockController.TotalUnlockPoints > 0
               && ModuleUnlockController.ModuleUnlockData.Count(x => ModuleUnlockController.IsUnlocked(x.ModuleConfig)) == UnlockBar.Bits.IndexOf(this);
    }

    protected bool IsBarFull()
    {
        // in 'all' mode, everything is unlocked
        return BasicManager<ScopeManager>.IsInstanceValid && BasicManager<ScopeManager>.instance.UnlockMode == UnlockMode.AllUnlocked || 
               ModuleUnlockController.IsFullyUnlocked();
    }

    #endregion

    #region Lifecycle

    public override void Start()
    {
        base.Start();
        BasicManager<ProgressionManager>.instance.progressionChanged.AddListener(ExchangeValuesWithAnimator);
        if (Animator)
            Animator.keepAnimatorStateOnDisable = true;
        ExchangeValuesWithAnimator();
    }

    public void ExchangeValuesWithAnimator()
    {
        // whether bit is the next one to unlock
        Animator.SetBool("isCurrentUnlock", IsCurrentUnlock());

        // Unpowered bit indicator
        Animator.SetBool("isPowered", IsPowered());
        
        // Full bar indicator
        Animator.SetBool("isBarFull", IsBarFull());
    }

    #endregion

    #region Teardown

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (BasicManager<ProgressionManager>.IsInstanceValid)
        {
            BasicManager<ProgressionManager>.instance.progressionChanged.RemoveListener(ExchangeValuesWithAnimator);
        }
    }

    #endregion
}
