/*
 * Adds a $SKIPBONUS$ placeholder holding lootSelection.SkipReward to the base dynamic content. The
 * SkipRewardChanged subscription starts in Awake and ends in OnDestroy, so the text is refreshed
 * whenever the reward changes.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LocalizedDisplaySpecificityLootSkipBonus : LocalizedDisplaySpecificity
{
    public LootSelection lootSelection;
    public override Dictionary<string, string> SpecificDynamicContent => base.SpecificDynamicContent.Append(new KeyValuePair<string, string>("$SKIPBONUS$", lootSelection.SkipReward.ToString())).ToDictionary(pair => pair.Key, pair => pair.Value);

    public void Awake()
    {
        lootSelection.SkipRewardChanged += _localizedDisplay.RefreshDisplayText;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        lootSelection.SkipRewardChanged -= _localizedDisplay.RefreshDisplayText;
    }
}
