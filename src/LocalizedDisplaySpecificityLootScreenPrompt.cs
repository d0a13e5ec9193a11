/*
 * Chooses the localized string ID for the loot-screen prompt from the loot selection's state.
 * While the component is enabled, each change to the picks re-renders the display text.
 */
using UnityEngine;

public class LocalizedDisplaySpecificityLootScreenPrompt : LocalizedDisplaySpecificity
{
    [SerializeField]
    private LootSelection lootSelection;

    private const string LootSelectionFinishedString = "ui-loot-selection-finished";
    private const string LootSelectionHintSingleString = "ui-loot-hint-single";
    private const string LootSelectionHintMultipleString = "ui-loot-hint-multiple";

    protected void OnEnable()
    {
        lootSelection.PicksChanged += _localizedDisplay.RefreshDisplayText;
    }

    public override string SpecificLocalizedStringID
    {
        get
        {
            // HasPicked wins over the module count. More than one module gives the multiple hint,
            // and one or zero modules give the single hint.
            if (lootSelection.HasPicked)
            {
                return LootSelectionFinishedString;
            }
            else if (lootSelection.LootData.ModuleData.Count > 1)
            {
                return LootSelectionHintMultipleString;
            }
            else
            {
                return LootSelectionHintSingleString;
            }
        }
    }

    public void OnDisable()
    {
        // Checks for a destroyed selection before unsubscribing, because the selection can be torn
        // down first.
        if (lootSelection)
        {
            lootSelection.PicksChanged -= _localizedDisplay.RefreshDisplayText;
        }
    }
}
