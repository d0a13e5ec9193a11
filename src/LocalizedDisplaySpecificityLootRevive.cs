/*
 * Adds a $REVIVECOST$ placeholder to the base dynamic content, holding the loot selection's
 * SkipReward. The combined dictionary is rebuilt on each read.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LocalizedDisplaySpecificityLootRevive : LocalizedDisplaySpecificity
{
    [SerializeField] private LootSelection _lootSelection;

    public override Dictionary<string, string> SpecificDynamicContent =>
        base.SpecificDynamicContent.Append(
                new KeyValuePair<string, string>("$REVIVECOST$", _lootSelection.SkipReward.ToString()))
            .ToDictionary(pair => pair.Key, pair => pair.Value);
}
