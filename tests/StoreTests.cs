/*
 * Builds a store and a run directly, with no scene design. A backpack rack holds a store-owned
 * module and a store rack holds a player-owned one, each made by AddModule with its private links
 * set by reflection. Prices are estimated, the balance refreshed and Deal run with 10 plasma, then
 * ownership, prices, balance and exit are checked. The finally block restores the run that was
 * current before.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// StoreModular's trade: prices with surcharge or reduction, the balance, and Deal settling both sides.
/// </summary>
public class StoreTests
{
    /// <summary>
    /// Reflection flags for the private instance fields the tests set.
    /// </summary>
    private const BindingFlags Field = BindingFlags.NonPublic | BindingFlags.Instance;

    [Fact]
    public void Deal_PlayerPaysSurchargedPrice_StorePaysReducedPrice_OwnershipFlipsAndNothingIsPending()
    {
        Designer.NewScene();
        EconomyManager economy = new GameObject("economy").AddComponent<EconomyManager>();
        RunManager runManager = RunManager.instance ?? new GameObject("runmanager").AddComponent<RunManager>();
        Run previousRun = runManager.currentRun;
        Run run = runManager.currentRun = new GameObject("run").AddComponent<Run>();
        run.playerSquad = run.gameObject.AddComponent<PlayerSquad>();
        run.backpack = run.gameObject.AddComponent<Backpack>();
        typeof(Backpack).GetField("_moduleRack", Field).SetValue(run.backpack, run.gameObject.AddComponent<ModuleRack>());
        StoreModular store = new GameObject("store").AddComponent<StoreModular>();
        typeof(StoreModular).GetField("_moduleRack", Field).SetValue(store, store.gameObject.AddComponent<ModuleRack>());
        // A store module the player has put into the backpack, and a player module put into the store.
        ModuleTrading goods = AddModule(run.backpack.ModuleRack, false, 2, ModuleRarity.rare, 1);
        ModuleTrading offered = AddModule(store.ModuleRack, true, 3, ModuleRarity.uncommon, 0);
        // Deactivating the run and store keeps their Update from running during the step below, so
        // only the explicit calls act.
        run.gameObject.SetActive(false);
        store.gameObject.SetActive(false);
        try
        {
            store.EstimatePrice(goods);
            store.EstimatePrice(offered);
            Assert.Equal(5, goods.CurrentPrice);   // objective 2 + 2 - 1 = 3, modifier +1, surcharge +1
            Assert.Equal(2, offered.CurrentPrice); // objective 3 + 1 - 1 = 3, reduction -1
            store.RefreshBalance();
            // The store pays 2 for the offered module and the player owes 5 for the goods: 2 - 5 =
            // -3.
            Assert.Equal(-3, store.Balance);
            // Exit is refused while the balance stands at -3.
            Assert.False(store.CanBeExited());

            economy.Plasma = 10;
            store.Deal();
            // 10 plus the balance of -3 leaves 7.
            Assert.Equal(7, economy.Plasma);
            Assert.True(goods.BelongsToPlayer);
            Assert.Equal(3, goods.CurrentPrice); // priced again as player goods: 3 + 1 - 1
            Assert.False(offered.BelongsToPlayer);
            Assert.Equal(0, store.Balance);
            Assert.True(store.CanBeExited());
            EngineLoop.Step(0.01f);
            // The module the player sold is destroyed within one short step; == null is true for
            // destroyed Unity objects.
            Assert.True(offered == null);
        }
        finally
        {
            runManager.currentRun = previousRun;
        }
    }

    /// <summary>A module as its prefab holds it, sitting in a socket of the given rack.</summary>
    private static ModuleTrading AddModule(ModuleRack rack, bool belongsToPlayer, int treasureClass, ModuleRarity rarity, int priceModifier)
    {
        Module module = new GameObject("module").AddComponent<Module>();
        ModuleTrading trading = module.gameObject.AddComponent<ModuleTrading>();
        // The private _entity field of BasicConfig links the trading component back to its module,
        // and _moduleTrading links the other way.
        typeof(BasicConfig).GetField("_entity", Field).SetValue(trading, module);
        typeof(Module).GetField("_moduleTrading", Field).SetValue(module, trading);
        trading.TreasureClass = ScriptableObject.CreateInstance<TreasureClass>();
        trading.TreasureClass.Level = treasureClass;
        trading.Rarity = rarity;
        trading.priceModifier = priceModifier;
        trading.BelongsToPlayer = belongsToPlayer;
        SocketModule socket = rack.gameObject.AddComponent<SocketModule>();
        rack.Sockets.Add(socket);
        typeof(SocketModule).GetField("_module", Field).SetValue(socket, module);
        // Kept inactive like the run and store, so only the explicit store calls touch it.
        module.gameObject.SetActive(false);
        return trading;
    }
}
