/*
 * Visual effect for a status effect that follows whatever the effect is attached to. On each
 * attachment change it reparents itself under the holder's module physical representation and
 * resets its local transform. It deactivates itself when there is no holder, or when the holder's
 * physical representation is not a module representation. An optional specificity component
 * decides visibility and feeds the animator; without it the effect is always visible and the
 * animator is left alone. Visibility is also applied to each listed sprite renderer.
 */
using System.Collections.Generic;
using UnityEngine;

public class StatusEffectPhysicalVFX : BasicVisual, IRepresentation, IHasAnimator
{

    [SerializeField]
    protected RepresentationConfig representationConfig;
    public RepresentationConfig RepresentationConfig => representationConfig;

    /// <summary>
    /// The representation config must be assigned; StatusEffect, the attachment handlers and
    /// teardown all go through it.
    /// </summary>
    public IRepresentable RepresentedObject => this.RepresentationConfig.IRepresentable;

    [SerializeField]
    private Animator animator;
    public Animator Animator => this.animator;

    public StatusEffect StatusEffect => this.RepresentedObject as StatusEffect;

    [SerializeField]
    private StatusEffectPhysicalVFXSpecificity _specificity;

    [SerializeField]
    private List<SpriteRenderer> _sprites = new List<SpriteRenderer>();

    public override bool IsVisible()
    {
        if (_specificity == null)
        {
            return true;
        }

        return _specificity.IsVisible();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Subscribed in OnEnable but removed only in OnDestroy, so any earlier subscription is
        // removed first to keep a single handler.
        this.StatusEffect.AttachmentChanged -= OnAttachmentChanged;
        this.StatusEffect.AttachmentChanged += OnAttachmentChanged;
    }

    public override void Start()
    {
        base.Start();

        if (this.StatusEffect != null)
        {
            // Names the GameObject after the effect's config, so the hierarchy shows which effect
            // the object belongs to.
            this.name = this.StatusEffect.StatusEffectConfig.name + " Physical VFX";
        }

        // Places or hides the effect immediately for the attachment it already has.
        this.OnAttachmentChanged();

        if (Animator)
        {
            Animator.keepAnimatorStateOnDisable = true;
        }
        
        ExchangeValuesWithAnimator();
    }

    public override void RefreshVisibility()
    {
        base.RefreshVisibility();

        foreach (SpriteRenderer s in _sprites)
        {
            // Each listed renderer follows the same IsVisible result as the base visual.
            s.enabled = IsVisible();
        }
    }

    private void OnAttachmentChanged()
    {
        IHasStatusEffects hasStatusEffects = this.StatusEffect.AttachedTo;
        if (hasStatusEffects != null)
        {
            // The holder must implement IRepresentable or this throws. Example: for a module whose
            // physical representation is a ModulePhysicalRepresentation, the effect becomes its
            // child at zero offset, unit scale and no rotation.
            ModulePhysicalRepresentation modulePhysicalRepresentation = (hasStatusEffects as IRepresentable).RepresentationConfig.PhysicalRepresentation() as ModulePhysicalRepresentation;
            if (modulePhysicalRepresentation != null)
            {
                this.gameObject.SetActive(true);
                this.transform.SetParent(modulePhysicalRepresentation.transform);
                this.transform.localPosition = Vector3.zero;
                this.transform.localScale = Vector3.one;
                this.transform.localRotation = Quaternion.Euler(Vector3.zero);
                return;
            }
        }

        // Deactivated rather than destroyed; the subscription stays, so a later attachment change
        // can reactivate it.
        this.gameObject.SetActive(false);
    }

    public virtual void ExchangeValuesWithAnimator()
    {
        if (_specificity)
        {
            _specificity.ExchangeValuesWithAnimator();   
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        
        this.StatusEffect.AttachmentChanged -= OnAttachmentChanged;
        this.RemoveFromRepresentations();
    }

    public void RemoveFromRepresentations()
    {
        this.RepresentationConfig.RemoveRepresentation(this);
    }
}
