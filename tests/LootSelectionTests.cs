/*
 * Checks loot in a new run whose treasure tables register modules by chapter class and rarity, so
 * offers can be told apart from near misses. Loot generates the data for a grade and starts its
 * sequence, and Offer waits for the modules it puts on offer. Picks, rerolls and skips then act on
 * that selection while the run's plasma records each cost and payout.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The loot after a battle in a new run: the modules offered for a grade, picking one (into the
/// focused character's rack while it has room, as the game places it), rerolling and skipping.
/// </summary>
public class LootSelectionTests
{
    /// <summary>
    /// Registered as class 4 treasure; the common module of the same class and the uncommon one of
    /// class 5 are there only to show they are never drawn.
    /// </summary>
    private static readonly string[] Offered = { "module-a", "module-b", "module-c", "module-d" };

    [Fact]
    public void SilverLootOffersUncommonModulesOfTheClass_PickOnce_RerollCostsAndRises_SkipPays()
    {
        Designer.RunDesign design = null;
        Designer.NewScene(root =>
        {
            design = Designer.RunContent(root);
            foreach (string module in Offered.Append("module-common").Append("module-next"))
            {
                Designer.HoldModule(module, new JackColor[0], new[] { JackColor.red }, ModuleDropSlot.source, ModuleDropSlot.passthrough, ModuleDropSlot.output);
            }
            Designer.WorldMessages(root);
            Designer.LootSelectionPrefab(root, 3);
            Designer.Treasure(root, 4, ModuleRarity.uncommon, Offered);
            Designer.Treasure(root, 4, ModuleRarity.common, "module-common");
            Designer.Treasure(root, 5, ModuleRarity.uncommon, "module-next");
        });
        Run run = Designer.StartNewRun(design);
        // Five plasma fund two rerolls: the first costs 1 and leaves 4, the second costs 2 and
        // leaves 2, the cost rising by one each time.
        run.economy.Plasma = 5;

        LootSelection selection = Loot();
        Assert.All(selection.LootData.ModuleData, m => Assert.Contains(m.fileName, Offered));
        Assert.All(selection.LootData.ModuleData, m => Assert.Equal((4, ModuleRarity.uncommon), (m.TradingConfig.treasureClass, m.TradingConfig.rarity)));
        // Silver offers two of the four, none of them the common module or the class 5 one.
        Assert.Equal(2, selection.LootModules.Count(m => m != null));

        Assert.True(selection.CanReroll);
        Module[] firstOffer = selection.LootModules.Where(m => m).ToArray();
        Offer(selection, selection.Reroll);
        // Unity's == null is true for destroyed objects, so the first offer's modules are gone
        // after the reroll.
        Assert.All(firstOffer, m => Assert.True(m == null));
        Assert.Equal((4, 2), (run.economy.Plasma, selection.RerollCost));
        Offer(selection, selection.Reroll);
        Assert.Equal((2, 3), (run.economy.Plasma, selection.RerollCost));
        Assert.Equal(selection.LootData.ModuleData.Select(m => m.fileName).OrderBy(n => n), selection.LootModules.Where(m => m).Select(m => m.Configuration.name).OrderBy(n => n));

        ModuleRepositionController controller = ModularScreen.instance.repositionController;
        Module picked = selection.LootModules.First(m => m);
        Module other = selection.LootModules.Last(m => m);
        // A pick is a reposition: starting one on a loot module moves it into the focused
        // character's rack and hands it to the player.
        Assert.True(controller.TryBeginRepositionOperation(picked));
        Designer.Step();
        var focused = (PlayerCharacter)ModularScreen.instance.focusConfig.Focusing;
        Assert.Contains(picked, focused.ModuleRack.Modules);
        Assert.True(picked.ModuleTrading.BelongsToPlayer);
        // A second pick is refused: the module stays on offer, an error message is posted, and the
        // squad holds just the picked module beside its plasma converter.
        Assert.False(controller.TryBeginRepositionOperation(other));
        Designer.Step();
        Assert.Contains(other, selection.LootModules);
        Assert.Contains(BasicManager<MessagingManager>.instance.Messages, m => m.Code == "error-nomorelootpicks");
        Assert.Single(run.playerSquad.Modules(), m => m.Configuration.name != "module-effectorplasmaconverter-standard");
        selection.Continue();
        Designer.Step(5);

        LootSelection next = Loot();
        Assert.True(next.CanSkip);
        next.Skip();
        Designer.Step();
        // Skipping pays out, taking plasma from the 2 left after the rerolls to 5.
        Assert.Equal(2 + 3, run.economy.Plasma);
    }

    [Fact]
    public void ClassHoldingTooFewModules_GivesNoOptions_LootCanStillBeSkipped()
    {
        Designer.RunDesign design = null;
        Designer.NewScene(root =>
        {
            design = Designer.RunContent(root);
            Designer.HoldModule("module-a", new JackColor[0], new[] { JackColor.red }, ModuleDropSlot.source, ModuleDropSlot.passthrough, ModuleDropSlot.output);
            Designer.WorldMessages(root);
            Designer.LootSelectionPrefab(root, 3);
            Designer.Treasure(root, 4, ModuleRarity.uncommon, "module-a");
        });
        Run run = Designer.StartNewRun(design);
        run.economy.Plasma = 0;

        // With only one module in the class, generation yields no module data at all.
        var generation = new LootGenerationOperation(4, LootGrade.silver, 2);
        generation.Perform();
        Assert.Empty(generation.LootData.ModuleData);

        var levelSequence = new GameObject("level sequence").AddComponent<LevelSequence>();
        LootSelection selection = BasicManager<LootFactory>.instance.InstantiateLootSelection(generation.LootData, levelSequence, System.Tuple.Create(ScreenModeLeft.modular, ScreenModeRight.levelSelection));
        // Started directly rather than through Offer, whose wait for instantiated modules would
        // fail with nothing on offer.
        levelSequence.StartCoroutine(selection.LootSequence.Resolve());
        Designer.Step();
        selection.Skip();
        Designer.Step();
        // Skipping still pays, taking plasma from 0 to 2.
        Assert.Equal(2, run.economy.Plasma);
    }

    [Fact]
    public void SpecialLootOffersRareModulesOfTheClass()
    {
        Designer.RunDesign design = null;
        Designer.NewScene(root =>
        {
            design = Designer.RunContent(root);
            foreach (string module in Offered.Append("module-common"))
            {
                Designer.HoldModule(module, new JackColor[0], new[] { JackColor.red }, ModuleDropSlot.source);
            }
            Designer.Treasure(root, 4, ModuleRarity.rare, Offered);
            Designer.Treasure(root, 4, ModuleRarity.common, "module-common");
        });
        Designer.StartNewRun(design);

        // Special grade draws two rare modules and never the class's common one.
        var generation = new LootGenerationOperation(4, LootGrade.special, 2);
        generation.Perform();

        Assert.Equal(2, generation.LootData.ModuleData.Count);
        Assert.All(generation.LootData.ModuleData, m => Assert.Equal(ModuleRarity.rare, m.TradingConfig.rarity));
    }

    /// <summary>The loot of a silver rating in chapter 4, as the battle's loot config generates and sequences it.</summary>
    private static LootSelection Loot()
    {
        var generation = new LootGenerationOperation(4, LootGrade.silver, 2);
        generation.Perform();
        var levelSequence = new GameObject("level sequence").AddComponent<LevelSequence>();
        LootSelection selection = BasicManager<LootFactory>.instance.InstantiateLootSelection(generation.LootData, levelSequence, System.Tuple.Create(ScreenModeLeft.modular, ScreenModeRight.levelSelection));
        Offer(selection, () => levelSequence.StartCoroutine(selection.LootSequence.Resolve()));
        return selection;
    }

    /// <summary>Does what brings new modules on offer and steps until they are all in their sockets.</summary>
    private static void Offer(LootSelection selection, System.Action action)
    {
        bool offered = false;
        // Subscribed before the action so an event raised at once is not missed, and removed
        // afterwards so later rerolls do not reach this closure; the assertion fails if 200 steps
        // pass without it.
        System.Action onOffered = () => offered = true;
        selection.LootModulesInstantiated += onOffered;
        action();
        Designer.StepUntil(() => offered, 200);
        selection.LootModulesInstantiated -= onOffered;
        Assert.True(offered);
    }
}
