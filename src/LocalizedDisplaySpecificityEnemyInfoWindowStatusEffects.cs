/*
 * Shows the owning display only while the represented entity has at least one status effect. Start
 * hooks the entity's StatusEffectBucket statusChanged event to the display's RefreshVisibility, so
 * the text appears or disappears as effects come and go. OnDestroy removes that hook.
 */
using UnityEngine;

// Visible only while the represented entity has status effects
public class LocalizedDisplaySpecificityEnemyInfoWindowStatusEffects : LocalizedDisplaySpecificity, ISubordinateUI
{
    [SerializeField] private BasicVisual _superordinateRepresentation;

    public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
    public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;

    private IHasStatusEffects StatusableEntity => RepresentedObject as IHasStatusEffects;

    public override bool IsVisible()
    {
        // False when the represented object is not IHasStatusEffects, has no bucket, or its effect
        // list is empty.
        return this.StatusableEntity != null && StatusableEntity.StatusEffectBucket && this.StatusableEntity.StatusEffectBucket.StatusEffects.Count > 0;
    }
    public override void Start()
    {
        base.Start();

        // Skipped when the entity or its bucket is missing at Start, so a bucket assigned later
        // never triggers visibility refreshes.
        if (this.StatusableEntity != null && this.StatusableEntity.StatusEffectBucket != null)
        {
            this.StatusableEntity.StatusEffectBucket.statusChanged.AddListener(_localizedDisplay.RefreshVisibility);
        }
    }
    public override void OnDestroy()
    {
        base.OnDestroy();
        if (this.StatusableEntity != null && this.StatusableEntity.StatusEffectBucket != null)
        {
            this.StatusableEntity.StatusEffectBucket.statusChanged.RemoveListener(_localizedDisplay.RefreshVisibility);
        }
    }
}
