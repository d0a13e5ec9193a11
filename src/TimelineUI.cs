/*
 * Keeps the battle timeline panel in sync with battle state: it holds the timeline rows, orders
 * them as siblings, and decides when the panel is shown. Battle, timeline and
 * infliction-projection events only raise a dirty flag through SetDirty. LateUpdate then turns any
 * number of such events in one frame into a single pass that refreshes turn status and threat
 * markers on every combatant segment, plus the colored cursors of upcoming turns. A static
 * Instance is set in Awake and cleared in OnDestroy, and every subscription made in Start is
 * undone there.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using FMODUnity;
using UnityEngine.Serialization;

public class TimelineUI : UIElement
{
	/// <summary>
	/// Set in Awake and reset to null in OnDestroy.
	/// </summary>
	public static TimelineUI Instance;

	public LayoutGroup layoutGroupTimelines;

    /// <summary>
    /// Filled through AddTimeline and RemoveTimeline; OrderTimelines skips any null entries in it.
    /// </summary>
    [SerializeField]
    [FormerlySerializedAs("timelines")]
    private List<TimelineEntityUI> _timelines = new List<TimelineEntityUI>();

    /// <summary>
    /// Raised by SetDirty and consumed by LateUpdate, so a burst of events costs one refresh per
    /// frame.
    /// </summary>
    private bool _isDirty;

    public List<TimelineEntityUI> Timelines
    {
        get { return _timelines; }
    }

    /// <summary>
    /// Shown only while a current battle exists (through its bool conversion), that battle does not
    /// opt out of the timeline, it is not over, and the game is not hiding the user interface;
    /// RefreshVisibility is hooked to the events in Start that can change these answers.
    /// </summary>
    public override bool IsVisible()
    {
        return (bool)BasicManager<BattleManager>.instance.CurrentBattle && !BasicManager<BattleManager>.instance.CurrentBattle.DontShowTimeline && !BasicManager<BattleManager>.instance.CurrentBattle.IsOver() && !BasicManager<Game>.instance.IsUserInterfaceHidden;
    }

    public override void Awake()
    {
		base.Awake();

		TimelineUI.Instance = this;
    }

	public override void Start()
    {
		base.Start();

        // Battle and composition changes affect both visibility and content, so they call
        // RefreshVisibility and SetDirty; time, direction, configuration, turn, hover and
        // projection changes only affect content.
        BasicManager<Game>.instance.UserInterfaceVisibilityChanged += RefreshVisibility;

        BasicManager<BattleManager>.instance.BattleChanged.AddListener(RefreshVisibility);
        BasicManager<BattleManager>.instance.BattleChanged.AddListener(SetDirty);
        BasicManager<BattleManager>.instance.BattleCompositionChanged.AddListener(SetDirty);
        BasicManager<BattleManager>.instance.BattleCompositionChanged.AddListener(RefreshVisibility);
        BasicManager<BattleManager>.instance.CurrentTurnChanged.AddListener(SetDirty);
        BasicManager<BattleManager>.instance.timeline.TimeChanged += SetDirty;
        BasicManager<BattleManager>.instance.timeline.TimeDirectionChanged.AddListener(SetDirty);
        BasicManager<BattleManager>.instance.timeline.ConfigurationChanged.AddListener(SetDirty);
        BasicManager<BattleManager>.instance.timeline.RelevantModuleHoverOrWiringChanged.AddListener(SetDirty);

        BasicManager<InflictionProjectionManager>.instance.ProjectedTargetedInflictionChanged += SetDirty;
        BasicManager<InflictionProjectionManager>.instance.ProjectedNonTargetedInflictionsChanged += SetDirty;
    }

    /// <summary>
    /// Duplicates are ignored, but the rows are reordered on every call.
    /// </summary>
    public void AddTimeline(TimelineEntityUI timeline)
    {
        if (!_timelines.Contains(timeline))
        {
            _timelines.Add(timeline);
        }

        OrderTimelines();
    }

    /// <summary>
    /// Removing a row that is not in the list changes nothing apart from the reorder.
    /// </summary>
    public void RemoveTimeline(TimelineEntityUI timeline)
    {
        if (_timelines.Contains(timeline))
        {
            _timelines.Remove(timeline);
        }

        OrderTimelines();
    }

    /// <summary>
    /// Sorts ascending by OrderInTimeline, then Code, then the combatant identifier (0 for
    /// non-combatants), and moves each row to the front in turn, so the last row sorted ends up
    /// first: keys 1, 2, 3 leave the siblings as 3, 2, 1.
    /// </summary>
    public void OrderTimelines()
    {
        foreach (TimelineEntityUI timeline in _timelines.Where(x => x != null).OrderBy(x => TimelineEntityUI.OrderInTimeline(x.RepresentedObject)).ThenBy(x => x.RepresentedObject.Code).ThenBy(x => (x.RepresentedObject as ICombatant)?.UniqueCombatantIdentifier ?? 0))
        {
            timeline.transform.SetAsFirstSibling();
        }
    }

    public void SetDirty()
    {
        _isDirty = true;
    }

    public void LateUpdate()
    {
        if (_isDirty)
        {
            // Cleared before refreshing, so a SetDirty raised during the refresh schedules another
            // pass next frame instead of being lost.
            _isDirty = false;

            // Lazy query, re-evaluated by each refresh below.
            IEnumerable<TimelineCombatant> timelineCombatants = Timelines.Where(x => x is TimelineCombatant).Cast<TimelineCombatant>();

            // With no battle or a finished one, the flag is still consumed and nothing is
            // refreshed.
            if (BasicManager<BattleManager>.instance.CurrentBattle != null && !BasicManager<BattleManager>.instance.CurrentBattle.IsOver())
            {
                RefreshTurnStatus(timelineCombatants);
                RefreshThreatMarkers(timelineCombatants);
                RefreshTurnUIColoredCursors(BasicManager<BattleManager>.instance.CurrentBattle.Combatants(true));
            }
        }
    }

    private void RefreshTurnStatus(IEnumerable<TimelineCombatant> timelineCombatants)
    {
        foreach (TimelineCombatant timelineCombatant in timelineCombatants)
        {
            // Cast throws if any segment of a combatant row is not a TimelineSegmentCombatant.
            foreach (TimelineSegmentCombatant timelineSegmentCombatant in timelineCombatant.segments.Cast<TimelineSegmentCombatant>())
            {
                timelineSegmentCombatant.RefreshTurnStatus();
            }
        }
    }

    private void RefreshThreatMarkers(IEnumerable<TimelineCombatant> timelineCombatants)
    {
        foreach (TimelineCombatant timelineCombatant in timelineCombatants)
        {
            foreach (TimelineSegmentCombatant timelineSegmentCombatant in timelineCombatant.segments.Cast<TimelineSegmentCombatant>())
            {
                timelineSegmentCombatant.RefreshThreatMarkers.Invoke();
            }
        }
    }

    private void RefreshTurnUIColoredCursors(List<ICombatant> combatants)
    {
        // Skips combatants without a turn system, an upcoming turn or graphics for that turn,
        // since the cursor lives on those graphics.
        foreach (ICombatant combatant in combatants.Where(x => x.TurnSystem != null && x.TurnSystem.UpcomingTurn != null && x.TurnSystem.UpcomingTurn.Graphics != null))
        {
            combatant.TurnSystem.UpcomingTurn.Graphics.ColoredCursor.RefreshVisibility();
            combatant.TurnSystem.UpcomingTurn.Graphics.ColoredCursor.RefreshColor();
        }
    }

    public override void OnDestroy()
    {
        TimelineUI.Instance = null;

        base.OnDestroy();

        // Each manager is checked with IsInstanceValid before unsubscribing, so one already torn
        // down is skipped.
        if (BasicManager<Game>.IsInstanceValid)
        {
            BasicManager<Game>.instance.UserInterfaceVisibilityChanged -= RefreshVisibility;
        }

        if (BasicManager<BattleManager>.IsInstanceValid)
        {
            BasicManager<BattleManager>.instance?.BattleChanged.RemoveListener(RefreshVisibility);
            BasicManager<BattleManager>.instance.BattleChanged.RemoveListener(SetDirty);
            BasicManager<BattleManager>.instance.BattleCompositionChanged.RemoveListener(SetDirty);
            BasicManager<BattleManager>.instance.BattleCompositionChanged.RemoveListener(RefreshVisibility);
            BasicManager<BattleManager>.instance.CurrentTurnChanged.RemoveListener(SetDirty);
            BasicManager<BattleManager>.instance.timeline.TimeChanged -= SetDirty;
            BasicManager<BattleManager>.instance.timeline.TimeDirectionChanged.RemoveListener(SetDirty);
            BasicManager<BattleManager>.instance.timeline.ConfigurationChanged.RemoveListener(SetDirty);
            BasicManager<BattleManager>.instance.timeline.RelevantModuleHoverOrWiringChanged.RemoveListener(SetDirty);
        }

        if (BasicManager<InflictionProjectionManager>.IsInstanceValid)
        {
            BasicManager<InflictionProjectionManager>.instance.ProjectedTargetedInflictionChanged -= SetDirty;
            BasicManager<InflictionProjectionManager>.instance.ProjectedNonTargetedInflictionsChanged -= SetDirty;
        }
    }
}
