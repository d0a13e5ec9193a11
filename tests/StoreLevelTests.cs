/*
 * Plays a store level end to end in a designed run. Two level contents get goods lists, the run
 * receives 10 plasma, and the first level is clicked and stepped until the store is active. One
 * store module is moved to a character and the backpack's converter into a store socket, which
 * sets the balance. The exit is refused while the balance is unsettled; the deal settles it, and a
 * second exit completes the level and returns to level selection.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A store level: its goods, a module taken from the store and one sold into it, the deal, and the
/// exit that completes the level.
/// </summary>
public class StoreLevelTests
{
    [Fact]
    public void StoreLevel_TakeAndSellChangeTheBalance_ExitRefusedUntilTheDeal_ExitCompletesTheLevel()
    {
        Designer.RunDesign design = null;
        Designer.NewScene(root =>
        {
            design = Designer.RunContent(root, typeof(LevelContentStoreModular));
            Designer.StorePrefab(root);
            Designer.TreasureClasses(root, 4);
            Designer.Set(Designer.LevelContent<LevelContentStoreModular>(root, 0, 0), "_moduleData", Designer.Goods(2, ModuleRarity.rare, "module-blade", "module-shield"));
            Designer.Set(Designer.LevelContent<LevelContentStoreModular>(root, 1, 0), "_moduleData", Designer.Goods(3, ModuleRarity.rare, "module-lance"));
        });
        Run run = Designer.StartNewRun(design);
        run.economy.ReceivePlasma(10);
        // Single() also requires the backpack to start with exactly one module.
        Module converter = run.backpack.ModuleRack.Modules.Single();
        Level level = run.worldManager.CurrentChapter.layoutController.mainTrack.Levels[0];

        level.Click();
        Designer.Step(5);
        StoreModular store = run.GetComponentInChildren<StoreModular>();
        Assert.True(store.CurrentlyActive);
        Assert.Equal(RunPhase.happening, run.RunPhase);
        Assert.Equal(new[] { "module-blade", "module-shield" }, store.ModuleRack.Modules.Select(m => m.Configuration.name));
        Module blade = store.ModuleRack.Modules[0];
        Assert.Equal(4, blade.ModuleTrading.CurrentPrice); // class 2 + rare 2 - 1, surcharge +1
        Assert.Equal(1, converter.ModuleTrading.CurrentPrice); // never below 1

        // Beginning a reposition on a store module moves it to the first character's rack at once,
        // and its price of 4 shows on the balance as -4.
        ModularScreen.instance.repositionController.TryBeginRepositionOperation(blade);
        Assert.Same(run.playerSquad.PlayerCharacters()[0].ModuleRack, blade.SocketPlacement.Rack);
        Assert.Equal(-4, store.Balance);
        ModularScreen.instance.repositionController.TryBeginRepositionOperation(converter);
        ModularScreen.instance.repositionController.CurrentRepositionOperation.TargetSocket = store.ModuleRack.Sockets[2];
        // The converter's price of 1 brings the balance from -4 to -3.
        ModularScreen.instance.repositionController.CurrentRepositionOperation.TryExecute();
        Assert.Equal(-3, store.Balance);

        var exit = store.GetComponentInChildren<UIButtonSpecificityHappeningExit>();
        Designer.Click(exit);
        Designer.Step(5);
        // After five frames the store is still active, because the exit is refused while the
        // balance is -3.
        Assert.True(store.CurrentlyActive);
        Designer.Click(store.GetComponentInChildren<UIButtonSpecificityStoreScreenModularDealButton>());
        // 10 plasma plus the balance of -3 leaves 7.
        Assert.Equal(7, run.economy.Plasma);
        Assert.Equal(0, store.Balance);
        Assert.True(blade.ModuleTrading.BelongsToPlayer);
        Designer.Click(exit);
        Designer.StepUntil(() => level.IsComplete());

        Assert.True(level.IsComplete());
        // The converter, now sold to the store, and the store itself are both destroyed once the
        // level completes; == null uses Unity's destroyed-object equality.
        Assert.True(converter == null && store == null);
        Assert.Equal(RunPhase.levelSelection, run.RunPhase);
    }
}
