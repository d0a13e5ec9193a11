/*
 * Adds a $TIMETOTURN$ placeholder for timeline modules: the upcoming turn's time minus the
 * timeline's current time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using System.Linq;

public class LocalizedDisplaySpecificityTooltipModuleDescriptionModuleWithTimeline : LocalizedDisplaySpecificityTooltipModuleDescription, ISubordinateUI
{

    public override Dictionary<string, string> SpecificDynamicContent
    {
        get
        {
            // For example, an upcoming turn at time 12 and a current time of 9 give "3". The base
            // class already refreshes the text on timeline time changes.
            if (Module is ModuleWithTimeline moduleWithTimeline && moduleWithTimeline.TurnSystem.UpcomingTurn != null)
            {
                return base.SpecificDynamicContent.Append(new KeyValuePair<string, string>("$TIMETOTURN$", (moduleWithTimeline.TurnSystem.UpcomingTurn.TimeData.Time() - BasicManager<BattleManager>.instance.timeline.CurrentTime).ToString())).ToDictionary(x => x.Key, x => x.Value);
            }
            else
            {
                // Non-timeline modules and modules with no upcoming turn get only the base
                // placeholders.
                return base.SpecificDynamicContent;
            }
        }
    }
}
