/*
 * Represents one battle turn as a UI piece that sits on a segment of its combatant's timeline row
 * and forwards pointer input to the game. Whenever the timeline time or configuration changes, it
 * recomputes how far ahead the turn is and reparents itself onto the matching segment, announcing
 * the move through two events. Hovering marks targets or focuses a module rack, clicking
 * dispatches on the combatant's type, and dropping hands a module under reposition to the
 * combatant's rack. The represented object comes from the RepresentationConfig, which the piece
 * leaves again on destroy.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Linq;
using TMPro;
using UnityEngine.Serialization;
using UnityEngine.Events;
using UnityEngine.Assertions;
using FMODUnity;

public class TurnUI : UIElement, IHasFMODSound, IRepresentation, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler, IDropHandler
{
    #region Show

    [FormerlySerializedAs("turn")]
    public BattleTurn Turn;

    public TurnUIIconProjection projectionIcon;

    public TurnUIIconProjectionStasis stasisIcon;

    [SerializeField]
    public RepresentationConfig representationConfig;

    [SerializeField] 
    private FMODSoundConfig fmodSoundConfig;

    public RepresentationConfig RepresentationConfig
    {
        get { return representationConfig; }
    }

    public IRepresentable RepresentedObject
    {
        get { return RepresentationConfig.IRepresentable; }
    }

    public ICombatant Combatant
    {
        get { return RepresentedObject as ICombatant; }
    }

    public ITargetable Targetable
    {
        get { return RepresentedObject as ITargetable; }
    }

    public FMODSoundConfig SoundConfig
    {
        get
        {
            return fmodSoundConfig;
        }
    } 

    [SerializeField]
    protected TimelineSegmentCombatant _timelineSegment;

    public TimelineSegmentCombatant TimelineSegment
    {
        get { return _timelineSegment; }
        // Only a real change reparents the piece, zeroes its local position and rotation, resets
        // its scale, and fires both segment events; assigning the same segment does nothing, which
        // keeps the refresh on every time change cheap.
        set
        {
            if (value != _timelineSegment)
            {
                TimelineSegmentCombatant oldTimelineSegment = _timelineSegment;
                
                _timelineSegment = value;

                transform.SetParent(_timelineSegment.transform);
                transform.localPosition = Vector3.zero;
                transform.localScale = Vector3.one;
                transform.localRotation = Quaternion.Euler(new Vector3());

                segmentChanged.Invoke();
                segmentChangeEvent.Invoke(oldTimelineSegment, TimelineSegment);
            }
        }
    }

    public UnityEvent segmentChanged = new UnityEvent();

    /// <summary>
    /// Receives the previous segment first and the new one second.
    /// </summary>
    public UnityEvent<TimelineSegmentCombatant, TimelineSegmentCombatant> segmentChangeEvent = new UnityEvent<TimelineSegmentCombatant, TimelineSegmentCombatant>();

    #endregion

    #region UI

    [SerializeField]
    public TimelineEventBattleEntityTurnUICursor ColoredCursor;

    public override void Start()
    {
        base.Start();

        BasicManager<BattleManager>.instance.timeline.TimeChanged += RefreshSegmentPosition;
        BasicManager<BattleManager>.instance.timeline.ConfigurationChanged.AddListener(RefreshSegmentPosition);

        // Places the piece once right away rather than waiting for the first time change.
        RefreshSegmentPosition();
    }

    public TimelineSegmentCombatant GetSegmentThisShouldBeOn()
    {
        // Distance in time units from the current timeline time to the turn; it becomes the
        // segment index.
        int positionInTimeline = Turn.TimeData.Time(true, true) - BasicManager<BattleManager>.instance.timeline.CurrentTime;

        // Turns that are due now, overdue or current go on the first segment; for example, a turn
        // at time 7 with current time 7 gives 0.
        if (positionInTimeline <= 0 | Turn.IsCurrentTurn)
        {
            return Combatant.TurnSystem.Timeline.segments.First() as TimelineSegmentCombatant;
        }
        
        // Anything more than 12 ahead is clamped to the last segment; in between, the distance is
        // the index, so a turn 5 units ahead lands on segments[5].
        if (positionInTimeline > 12)
        {
            return Combatant.TurnSystem.Timeline.segments.Last() as TimelineSegmentCombatant;
        }
        else
        {
            return Combatant.TurnSystem.Timeline.segments[positionInTimeline] as TimelineSegmentCombatant;
        }
    }

    private void RefreshSegmentPosition()
    {
        TimelineSegment = GetSegmentThisShouldBeOn();
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        // While a module is dragged over a combatant that has a module rack, the rack is focused.
        // Otherwise, if this combatant may be chosen by the running target query and is not
        // already marked, it becomes the marked target.
        if (eventData.dragging && eventData.pointerDrag.GetComponent<ModulePhysicalRepresentation>() && Combatant is IHasModuleRack)
        {
            ModularScreen.instance.focusConfig.Focus(Combatant);
        }
        else if (Targetable != null && Targetable.IsPossibleTargetOfTargetQuery() && !Targetable.IsMarkedTargetOfCurrentTargetQuery())
        {
            (BasicManager<SequenceQueue>.instance.CurrentSequence as QueryTarget).MarkedTarget = Combatant as ITargetable;
        }
            
        base.OnPointerEnter(eventData);

        RepresentationConfig.SelectionChanged.Invoke();
        SoundConfig?.Play("hover");
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        // Clears the mark only when this combatant holds it, so leaving one piece does not wipe a
        // mark set by another.
        if (Targetable != null && Targetable.IsMarkedTargetOfCurrentTargetQuery())
        {
            (BasicManager<SequenceQueue>.instance.CurrentSequence as QueryTarget).MarkedTarget = null;
        }

        base.OnPointerExit(eventData); 
        
        RepresentationConfig.SelectionChanged.Invoke();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        SoundConfig?.Play("click");
        // Characters and natural disasters handle their own clicks; modules are focused on the
        // modular screen instead.
        if (Combatant is Character character)
        {   
            character.Click(eventData);
        }
        else if (Combatant is NaturalDisaster naturalDisaster)
        {
            naturalDisaster.Click(eventData);
        }
        else if (Combatant is Module module)
        {
            ModularScreen.instance.focusConfig.Focus(module, false);
        }
    }

    public void OnDrop(PointerEventData eventData)
    {
        // Acts only during a reposition operation and only on combatants with a module rack; the
        // operation is cancelled after the hand-over attempt whatever TryPassToRack returns.
        if (ModularScreen.instance.repositionController.CurrentRepositionOperation != null)
        {
            IHasModuleRack character = Combatant as IHasModuleRack;

            if (character != null)
            {
                ModuleRepositionOperation genericReposition = ModularScreen.instance.repositionController.CurrentRepositionOperation;
                genericReposition.Module.SocketPlacement.TryPassToRack(character.ModuleRack);
                ModularScreen.instance.repositionController.CancelCurrentRepositionOperation();
            }
        }
    }

    #endregion

    public override void OnDestroy()
    {
        base.OnDestroy();

        // The projection and stasis icons are destroyed explicitly together with this piece.
        Destroy(projectionIcon.gameObject);
        Destroy(stasisIcon.gameObject);

        if (BasicManager<BattleManager>.IsInstanceValid)
        {
            BasicManager<BattleManager>.instance.timeline.TimeChanged -= RefreshSegmentPosition;
            BasicManager<BattleManager>.instance.timeline.ConfigurationChanged.RemoveListener(RefreshSegmentPosition);
        }

        // Leaves the representation config last, after the timeline listeners are gone.
        RemoveFromRepresentations();
    }

    public void RemoveFromRepresentations()
    {
        RepresentationConfig.RemoveRepresentation(this);
    }
}
