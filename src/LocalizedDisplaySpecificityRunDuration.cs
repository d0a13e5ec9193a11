/*
 * Adds a $DURATION$ placeholder with the current run's time in decimal minutes, wrapped in
 * rich-text bold and color tags. It needs a RunManager instance with a current run.
 */
using System.Collections.Generic;
using System.Linq;

public class LocalizedDisplaySpecificityRunDuration : LocalizedDisplaySpecificity
{
    public override Dictionary<string, string> SpecificDynamicContent =>
        base.SpecificDynamicContent.Append(
                new KeyValuePair<string, string>("$DURATION$", "<color=#5662F6><b>" + BasicManager<RunManager>.instance.currentRun.timer.TimeInMinutesDecimal().ToString() + "</b></color>"))
            .ToDictionary(pair => pair.Key, pair => pair.Value);
}
