using System.Collections.Generic;
using System.Linq;

/**
 * Injects the current plasma of the ship into the localised string
 */
public class LocalizedDisplaySpecificityCurrentPlasma : LocalizedDisplaySpecificity
{
    /// <summary>
    /// Reads plasma on each refresh; no event is subscribed here, so the value changes only when
    /// the display is refreshed elsewhere.
    /// </summary>
    public override Dictionary<string, string> SpecificDynamicContent => base.SpecificDynamicContent
        .Append(new KeyValuePair<string,string>("$PLASMA$", "<color=#5662F6><b>" + BasicManager<EconomyManager>.instance.Plasma.ToString() + "</b></color>"))
        .ToDictionary(x => x.Key, x => x.Value);
}
