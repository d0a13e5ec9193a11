/// <summary>
/// Holds a public loot-selection reference and adds no behaviour of its own.
/// </summary>
public class LocalizedDisplaySpecificityLootSelectionContinueButton : LocalizedDisplaySpecificity
{
    public LootSelection lootSelection;
}
