/*
 * Draws the represented object's HP as a row of HealthBarBit instances under layoutGroup, one per
 * point of maxHP, and drives the bar's animator from HP state. Start rebuilds the bits on max-HP
 * changes and updates the animator on infliction changes. Each bit keeps a reference back to this
 * bar and gets its power state from its index in bits, so list order is HP order.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using System.Linq;
using System.Collections.Generic;

public class HealthBar : UIElement, ISubordinateUI, IHasAnimator {

    [SerializeField, FormerlySerializedAs("superordinateRepresentation")]
    private BasicVisual _superordinateRepresentation;

    public GameObject healthBarBitPrefab;
    public Transform layoutGroup;
    [SerializeField] private Animator animator;

    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;
    public HPConfig HPConfig => (RepresentedObject as IHasHPConfig).HPConfig;
    public Animator Animator => animator;

    public List<HealthBarBit> bits = new List<HealthBarBit>();

    public override bool IsVisible() => true;

    public override void Start() {
        base.Start();
        HPConfig.MaxHPChanged += RedrawBits;
        HPConfig.HPInflictionChanged.AddListener(ExchangeValuesWithAnimator);
        if(Animator) {
            Animator.keepAnimatorStateOnDisable = true;
        }
        ExchangeValuesWithAnimator();
        RedrawBits();
    }

    public void ExchangeValuesWithAnimator() {
        // HPChanged holds while damage or healing is in progress, meaning a nonzero
        // CurrentlyReceivingDamageHealing. Warning needs critical HP and also a current battle
        // sequence.
        Animator.SetBool("HPChanged", HPConfig.CurrentlyReceivingDamageHealing != 0);
        Animator.SetBool("warning", HPConfig.IsCritical() && BasicManager<BattleManager>.instance.CurrentBattleSequence != null);
    }

    private void DestroyBits() {
        foreach(HealthBarBit bit in bits.ToList()) {
            GameObject.Destroy(bit.gameObject);
        }
        // Object.Destroy is deferred to the end of the frame, so the list is cleared now.
        // Otherwise the new bits would sit behind the dying ones and IsPowered would count stale
        // entries.
        bits.Clear();
    }

    protected void RedrawBits() {
        DestroyBits();
        if(!HPConfig) {
            return;
        }
        // For example, maxHP 5 yields five bits, while a maxHP of zero or less leaves the bar
        // empty.
        for(int i = 0; i < HPConfig.maxHP; i++) {
            CreateHealthBarBit();
        }
        ExchangeValuesWithAnimator();
    }
    
    protected void CreateHealthBarBit() {
        GameObject healthBarBitObject = GameObject.Instantiate(healthBarBitPrefab, layoutGroup);
        healthBarBitObject.transform.localPosition = Vector3.zero;
        healthBarBitObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
        healthBarBitObject.transform.localScale = Vector3.one;
        HealthBarBit bit = healthBarBitObject.GetComponent<HealthBarBit>();
        // Set right after Instantiate and before the bit's Start runs, because Start reads
        // HPConfig through this reference.
        bit.healthBar = this;
        bits.Add(bit);
    }

    public override void OnDestroy() {
        base.OnDestroy();
        if (HPConfig != null) {
            HPConfig.MaxHPChanged -= RedrawBits;
            HPConfig.HPInflictionChanged.RemoveListener(ExchangeValuesWithAnimator);
        }
    }
}
