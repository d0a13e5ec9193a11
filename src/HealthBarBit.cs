/*
 * One segment of a HealthBar that animates as powered or unpowered and reflects low, critical and
 * inflicted HP. It listens to the bar's HPConfig for current-HP, max-HP and infliction changes. On
 * destroy it unregisters and removes itself from the bar's bits list.
 */
using UnityEngine;
using System;
using UnityEngine.Events;
using System.Dynamic;
using System.Linq;

public class HealthBarBit : UIElement, IHasAnimator {

    public HealthBar healthBar;
    [SerializeField] private Animator animator;

    public Animator Animator => animator;
    public HPConfig HPConfig => healthBar.HPConfig;

    /// <summary>
    /// A bit is powered when it is among the first CurrentHP bits. With 5 bits and CurrentHP 3,
    /// bits 0 to 2 are powered and 3 to 4 are not; Take returns nothing for zero or less.
    /// </summary>
    public bool IsPowered() => healthBar.bits.Take(HPConfig.CurrentHP).Contains(this);

    public override void Start() {
        base.Start();
        if (HPConfig != null) {
            HPConfig.CurrentHPChanged += ExchangeValuesWithAnimator;
            HPConfig.HPInflictionChanged.AddListener(ExchangeValuesWithAnimator);
            HPConfig.MaxHPChanged += ExchangeValuesWithAnimator;
        }
        if (Animator) {
            Animator.keepAnimatorStateOnDisable = true;
        }
        ExchangeValuesWithAnimator();
    }

    public void ExchangeValuesWithAnimator() {
        Animator.SetBool("isUnpowered", !IsPowered());
        Animator.SetBool("isLow", HPConfig.IsLow());
        Animator.SetBool("isCritical", HPConfig.IsCritical());
        Animator.SetBool("isInflicted", HPConfig.CurrentlyReceivingDamageHealing != 0);
    }

    public override void OnDestroy() {
        base.OnDestroy();
        if (HPConfig != null) {
            HPConfig.CurrentHPChanged -= ExchangeValuesWithAnimator;
            HPConfig.HPInflictionChanged.RemoveListener(ExchangeValuesWithAnimator);
            HPConfig.MaxHPChanged -= ExchangeValuesWithAnimator;
        }
        if (healthBar && healthBar.bits.Contains(this)) {
            healthBar.bits.Remove(this);
        }
    }
}
