/*
 * Represents one status effect as a charm icon and reparents it under the UI of whatever the
 * effect is attached to: an actor's status bar, one of a module's three charm bars, or a jack.
 * Attachment changes re-run the reparenting and the visibility check. An optional specificity
 * component can further restrict visibility. On destruction the charm unsubscribes and removes
 * itself from its representation config.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class StatusEffectCharm : BasicIcon, IRepresentation
{
    [SerializeField] protected RepresentationConfig representationConfig;
    public RepresentationConfig RepresentationConfig => representationConfig;
    /// <summary>
    /// The represented object comes from the config; StatusEffect is that object cast, and is null
    /// if it is another kind.
    /// </summary>
    public IRepresentable RepresentedObject => RepresentationConfig.IRepresentable;
    /// <summary>
    /// Selects which of a module's charm bars (top, middle or bottom) receives this charm.
    /// </summary>
    public StatusEffectChargmModuleLayoutGroupPosition layoutGroupPosition;
    public StatusEffectCharmSpecificity specificity;
    public StatusEffect StatusEffect => RepresentedObject as StatusEffect;

    /// <summary>
    /// Subscribed in OnEnable but removed only in OnDestroy; any earlier subscription is removed
    /// first so a disable and re-enable keeps a single copy of each handler.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        StatusEffect.AttachmentChanged -= ManageCharmAttachment;
        StatusEffect.AttachmentChanged -= RefreshVisibility;
        StatusEffect.AttachmentChanged += ManageCharmAttachment;
        StatusEffect.AttachmentChanged += RefreshVisibility;
    }
    
    public override bool IsVisible()
    {
        // Without a specificity, the charm shows whenever the effect is attached; with one, both
        // conditions must hold.
        if (!specificity)
        {
            return StatusEffect.AttachedTo != null;
        }
        return StatusEffect.AttachedTo != null && specificity.IsVisible();
    }

    public override void Start()
    {
        name = StatusEffect.StatusEffectConfig.name + " Charm";
        base.Start();
        // Placement runs once at start, so the charm sits under its target before any attachment
        // change fires.
        ManageCharmAttachment();
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        // Entering and leaving both raise SelectionChanged, so listeners refresh on hover in
        // either direction.
        RepresentationConfig.SelectionChanged.Invoke();
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        RepresentationConfig.SelectionChanged.Invoke();
    }

    public void ManageCharmAttachment()
    {
        // A detached effect leaves the charm where it is; IsVisible then hides it.
        if (StatusEffect.AttachedTo == null)
        {
            return;
        }
        // The pattern binds target only when the attached object is representable; otherwise an
        // error is logged with this charm as context.
        if (!(StatusEffect.AttachedTo as IRepresentable is IRepresentable target))
        {
            Debug.LogError("target " + StatusEffect.AttachedTo.Name() + " of " + StatusEffect.StatusEffectConfig.name + " is not representable", this);
            return;
        }

        // Each branch snaps the charm to its new parent's origin with unit scale and no rotation,
        // so it does not keep its previous local offsets.
        if (target.RepresentationConfig.PhysicalRepresentation() is ActorRepresentationPhysical actorUI)
        {
            transform.SetParent(actorUI.statusEffectsBar.transform);
            transform.localPosition = Vector3.zero;
            transform.localScale = Vector3.one;
            transform.localRotation = Quaternion.Euler(Vector3.zero);

            // Rebuilding immediately places the charm in the bar in this frame instead of at the
            // next layout pass.
            LayoutRebuilder.ForceRebuildLayoutImmediate(actorUI.statusEffectsBar.transform.GetComponent<RectTransform>());
        }
        else if (target.RepresentationConfig.PhysicalRepresentation() is ModulePhysicalRepresentation moduleUI)
        {
            // layoutGroup stays null if the position matches none of the three values or the
            // module lacks that bar; that case is logged and aborts.
            LayoutGroup layoutGroup = null;
            if (layoutGroupPosition == StatusEffectChargmModuleLayoutGroupPosition.top)
            {
                layoutGroup = moduleUI.charmBarTop;
            }
            else if (layoutGroupPosition == StatusEffectChargmModuleLayoutGroupPosition.middle)
            {
                layoutGroup = moduleUI.charmBarMiddle;
            }
            else if (layoutGroupPosition == StatusEffectChargmModuleLayoutGroupPosition.bottom)
            {
                layoutGroup = moduleUI.charmBarBottom;
            }
            if (layoutGroup == null)
            {
                Debug.LogError("No layout group found for " + StatusEffect.StatusEffectConfig.name);
                return;
            }
            transform.SetParent(layoutGroup.transform);
            transform.localPosition = Vector3.zero;
            transform.localScale = Vector3.one;
            transform.localRotation = Quaternion.Euler(Vector3.zero);

            LayoutRebuilder.ForceRebuildLayoutImmediate(layoutGroup.GetComponent<RectTransform>());
            // The parent is rebuilt too, so a container around the bar resizes to its new content.
            if (layoutGroup.transform.parent != null)
            {
                LayoutRebuilder.ForceRebuildLayoutImmediate(layoutGroup.transform.parent.GetComponent<RectTransform>());
            }
        }
        else if (target.RepresentationConfig.PhysicalRepresentation() is JackUI jackUi)
        {
            // A jack has no layout group, so no rebuild is forced.
            transform.SetParent(jackUi.transform);
            transform.localPosition = Vector3.zero;
            transform.localScale = Vector3.one;
            transform.localRotation = Quaternion.Euler(Vector3.zero);
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        StatusEffect.AttachmentChanged -= ManageCharmAttachment;
        StatusEffect.AttachmentChanged -= RefreshVisibility;
        // The handlers added in OnEnable are removed before the charm leaves its config.
        RemoveFromRepresentations();
    }

    public void RemoveFromRepresentations()
    {
        RepresentationConfig.RemoveRepresentation(this);
    }
}
