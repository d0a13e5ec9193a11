/*
 * Adds a $REROLLCOST$ placeholder holding lootSelection.RerollCost to the base dynamic content.
 * RefreshDisplayText listens to the RerollCostChanged UnityEvent from Awake until OnDestroy, so
 * every cost change redraws the text.
 */
using System.Collections.Generic;
using System.Linq;

public class LocalizedDisplaySpecificityRerollCost : LocalizedDisplaySpecificity
{
    public LootSelection lootSelection;
    public override Dictionary<string, string> SpecificDynamicContent =>
        base.SpecificDynamicContent.Append(new KeyValuePair<string, string>("$REROLLCOST$", lootSelection.RerollCost.ToString())).ToDictionary(pair => pair.Key, pair => pair.Value);

    public void Awake()
    {
        lootSelection.RerollCostChanged.AddListener(_localizedDisplay.RefreshDisplayText);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        lootSelection.RerollCostChanged.RemoveListener(_localizedDisplay.RefreshDisplayText);
    }
}
