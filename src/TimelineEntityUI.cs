/*
 * Base class for a timeline row bound to a represented object through its RepresentationConfig. On
 * Start it names itself after that object. It then parents itself under a combatant's subordinate
 * timelines, for a status effect attached to a combatant, or else under the shared timeline layout
 * group, and registers with TimelineUI. Hover fires SelectionChanged, and a click plays a sound
 * and forwards to the represented object as an IClickable. On destroy it unregisters from
 * TimelineUI and from the config.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using TMPro;
using UnityEngine.EventSystems;

public abstract class TimelineEntityUI : UIElement, IRepresentation, IPointerClickHandler, IHasFMODSound
{

    [SerializeField]
    protected RepresentationConfig representationConfig;
    public FMODSoundConfig fmodSoundConfig;

    public RepresentationConfig RepresentationConfig => representationConfig;
    public IRepresentable RepresentedObject => RepresentationConfig.IRepresentable;
    public FMODSoundConfig SoundConfig => fmodSoundConfig;

    /// <summary>
    /// Returns the first segment whose AbsoluteTime matches, or null if none does; AbsoluteTime
    /// shifts with the timeline's current time.
    /// </summary>
    public TimelineSegment GetSegment(int absoluteTime) => segments.FirstOrDefault(x => x.AbsoluteTime == absoluteTime);
    public List<TimelineSegment> segments = new();

    /// <summary>
    /// Sort key: a combatant uses its initiative, while a module, jack or status effect recurses to
    /// its owner, module or attachment. Anything else, including null, gives 999. Example: a status
    /// effect on a module whose owner has initiative 4 resolves to 4.
    /// </summary>
    public static int OrderInTimeline(IRepresentable representable)
    {
        if (representable is ICombatant combatant)
        {
            return combatant.TurnSystem.Initiative;
        }
        if (representable is Module module)
        {
            return OrderInTimeline(module.Owner() as IRepresentable);
        }
        if (representable is Jack jack)
        {
            return OrderInTimeline(jack.Module);
        }
        if (representable is StatusEffect statusEffect)
        {
            return OrderInTimeline(statusEffect.AttachedTo as IRepresentable);
        }
        return 999;
    }

    public override void Start()
    {
        base.Start();
        name = RepresentedObject.ToString() + " Timeline Representation";
        ManageTimelineAttachment();
    }

    protected void ManageTimelineAttachment()
    {
        if (TimelineUI.Instance == null)
        {
            return;
        }
        if (RepresentedObject is StatusEffect statusEffect && statusEffect.AttachedTo is ICombatant attachedCombatant)
        {
            TimelineCombatant attachedTimelineCombatant = attachedCombatant.RepresentationConfig.Representations.FirstOrDefault(x => x is TimelineCombatant) as TimelineCombatant;
            // With no timeline row for that combatant, attachment stops here, so the element is
            // neither reparented nor registered.
            if (!attachedTimelineCombatant)
            {
                return;
            }
            transform.SetParent(attachedTimelineCombatant.subordinateTimelines);
        }
        else
        {
            transform.SetParent(TimelineUI.Instance.layoutGroupTimelines.transform);
        }
        // Resets the local transform after reparenting, so the row sits at its new parent's origin
        // with unit scale and no rotation.
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
        transform.localRotation = Quaternion.Euler(Vector3.zero);
        TimelineUI.Instance.AddTimeline(this);
        RefreshVisibility();
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        RepresentationConfig.SelectionChanged.Invoke();
        SoundConfig?.Play("hover");
    }

    public virtual void OnPointerClick(PointerEventData eventData)
    {
        Click();
        SoundConfig?.Play("click");
        (RepresentedObject as IClickable).Click();
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        RepresentationConfig.SelectionChanged.Invoke();
    }

    public virtual void ExchangeValuesWithAnimator()
    {

    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (TimelineUI.Instance)
        {
            TimelineUI.Instance.RemoveTimeline(this);
        }
        RemoveFromRepresentations();
    }

    public void RemoveFromRepresentations()
    {
        RepresentationConfig.RemoveRepresentation(this);
    }
}
