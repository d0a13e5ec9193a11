/*
 * Timeline row for a status effect, visible while the effect is attached and its duration is not
 * forever. When the effect's attachment changes, the row refreshes its visibility and reparents
 * itself through ManageTimelineAttachment.
 */
using UnityEngine;

public class TimelineStatusEffect : TimelineEntityUI
{
    public Color color;

    public StatusEffect StatusEffect() => RepresentedObject as StatusEffect;

    public override bool IsVisible() => StatusEffect().AttachedTo != null && !StatusEffect().DurationConfig.forever;

    public override void Start()
    {
        base.Start();
        StatusEffect().AttachmentChanged += OnStatusEffectAttachmentChanged;
    }

    private void OnStatusEffectAttachmentChanged()
    {
        RefreshVisibility();
        ManageTimelineAttachment();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        StatusEffect().AttachmentChanged -= OnStatusEffectAttachmentChanged;
    }
}
