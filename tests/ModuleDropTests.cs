/*
 * Samples the static drop helpers of ModuleDropOperation many times from a fixed Random seed and
 * checks which outcomes appear. The first rarity pair never yields rare, and the second yields
 * rare but no unique. Equal slot chances give a one-item list each time, with all three slots
 * appearing.
 */
using System.Linq;
using Xunit;
using Random = UnityEngine.Random;

/// <summary>
/// The random drop chances that transmogrification and the cheat drops pass to ModuleDropOperation.
/// </summary>
public class ModuleDropTests
{
    [Fact]
    public void RandomModuleRarity_TransmogrificationChancesNeverGiveRare()
    {
        // A fixed seed makes the 500 draws the same on every run, so the Contains checks cannot
        // fail by chance.
        Random.InitState(9);
        var rarities = Enumerable.Range(0, 500).Select(_ => ModuleDropOperation.RandomModuleRarity(1f, 0.56f)).ToList();

        Assert.DoesNotContain(ModuleRarity.rare, rarities);
        Assert.Contains(ModuleRarity.uncommon, rarities);
        Assert.Contains(ModuleRarity.common, rarities);
    }

    [Fact]
    public void RandomModuleRarity_CheatChancesGiveRareAboveThreshold()
    {
        Random.InitState(9);
        var rarities = Enumerable.Range(0, 500).Select(_ => ModuleDropOperation.RandomModuleRarity(0.88f, 0.56f)).ToList();

        Assert.Contains(ModuleRarity.rare, rarities);
        Assert.DoesNotContain(ModuleRarity.unique, rarities);
    }

    [Fact]
    public void ListWithRandomModuleDropSlot_HoldsOneSlotFromTheThree()
    {
        Random.InitState(9);
        // Each draw holds one slot, and over 300 equal-chance draws all three distinct slots turn
        // up.
        var slots = Enumerable.Range(0, 300).Select(_ => ModuleDropOperation.ListWithRandomModuleDropSlot(0.33f, 0.33f, 0.33f)).ToList();

        Assert.All(slots, list => Assert.Single(list));
        Assert.Equal(3, slots.Select(list => list[0]).Distinct().Count());
    }
}
