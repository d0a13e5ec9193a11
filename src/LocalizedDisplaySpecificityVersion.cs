/*
 * Adds a $VERSION$ placeholder, holding the game version's string form, to the base localized
 * content; ToDictionary throws if the base already defines that key.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Serialization;

public class LocalizedDisplaySpecificityVersion : LocalizedDisplaySpecificity
{
    public override Dictionary<string, string> SpecificDynamicContent
    {
        get
        {
            return base.SpecificDynamicContent.Append(new("$VERSION$", BasicManager<Game>.instance.version.ToString()))
                                              .ToDictionary(pair => pair.Key, pair => pair.Value);
        }
    }
}
