/*
 * Plays a camp visit from the level screen to the next session. The camp level is clicked and the
 * vending machine is unlocked with a downpayment. The workshop takes one downpayment per visit.
 * The unlocked machine opens a store with its goods, and the store's exit returns to the camp.
 * Leaving the camp completes the level. Restarting on the same data folder with the same
 * designer's part shows the progression kept both structures' state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A camp visit: downpayments toward the camp structures, the unlocked vending machine's store,
/// leaving the camp, and the progression that keeps the structures' state.
/// </summary>
public class CampVisitTests
{
    [Fact]
    public void CampVisit_DownpaymentUnlocks_SecondClickRefused_VendingMachineOpensItsStore_LeavingCompletesTheLevel()
    {
        Designer.RunDesign design = null;
        // The designer's part is kept in a variable so that NextSession can rebuild the same
        // content for the second session.
        System.Action<GameObject> designer = root =>
        {
            design = Designer.RunContent(root, typeof(LevelContentCampVisit));
            Designer.TreasureClasses(root, 4);
            Designer.StorePrefab(root);
            // The vending machine costs 1 plasma to unlock and the workshop 2. Both are registered
            // in that order, which fixes the indices read back at the end.
            Designer.VendingMachine(Designer.CampStructure(root, design, "campstructure-vendingmachine", 1), Designer.Goods(1, ModuleRarity.uncommon, "module-blade", "module-shield"));
            Designer.CampStructure(root, design, "campstructure-workshop", 2);
        };
        Designer.NewScene(designer);
        Run run = Designer.StartNewRun(design);
        run.economy.ReceivePlasma(3);
        CampStructure vendingMachine = Camp.instance.campStructures[0], workshop = Camp.instance.campStructures[1];
        Level level = run.worldManager.CurrentChapter.layoutController.mainTrack.Levels[0];

        level.Click();
        Designer.Step(5);
        Assert.Equal(RunPhase.camp, run.RunPhase);
        // With 3 plasma, the machine's 1-plasma downpayment leaves 2 and completes its price, so
        // it starts unlocking.
        vendingMachine.Click();
        Assert.Equal(2, run.economy.Plasma);
        Assert.Equal(UnlockStatus.unlocking, vendingMachine.UnlockController.UnlockStatus);
        Designer.StepUntil(() => vendingMachine.UnlockController.UnlockStatus == UnlockStatus.unlocked);
        Assert.Equal(UnlockStatus.unlocked, vendingMachine.UnlockController.UnlockStatus);
        // The first click pays 1 of the workshop's 2, leaving 1 plasma. The second click in the
        // same visit is refused, so plasma and downpayment stay at 1 and the workshop stays
        // locked.
        workshop.Click();
        workshop.Click();
        Assert.Equal(1, run.economy.Plasma);
        Assert.Equal(1, workshop.UnlockController.CurrentDownpayment);
        Assert.Equal(UnlockStatus.locked, workshop.UnlockController.UnlockStatus);

        // Clicking the machine once it is unlocked opens its store as a happening instead of
        // taking plasma.
        vendingMachine.Click();
        Designer.Step(5);
        StoreModular store = run.GetComponentInChildren<StoreModular>();
        Assert.True(store.CurrentlyActive);
        Assert.Equal(RunPhase.happening, run.RunPhase);
        // The names are sorted because the test does not rely on the order the store places goods
        // in its rack.
        Assert.Equal(new[] { "module-blade", "module-shield" }, store.ModuleRack.Modules.Select(m => m.Configuration.name).OrderBy(n => n));
        Designer.Click(store.GetComponentInChildren<UIButtonSpecificityHappeningExit>());
        Designer.StepUntil(() => run.RunPhase == RunPhase.camp);
        Assert.Equal(RunPhase.camp, run.RunPhase);

        BasicManager<ScreenManager>.instance.campScreen.Exit();
        // The wait also covers saving being held off, because the next session reads the
        // structures' state from the same data folder.
        Designer.StepUntil(() => run.RunPhase == RunPhase.levelSelection && !BasicManager<SavegameManager>.instance.IsSavingTemporarilyIllegal);
        Assert.True(level.IsComplete());
        Assert.Same(run.worldManager.Acts[0].Chapters[1].layoutController.comingFromCamp, run.worldManager.CurrentLevel);

        Designer.NextSession(designer);
        ProgressionManager progression = BasicManager<ProgressionManager>.instance;
        Assert.Equal(UnlockStatus.unlocked, progression.CampStructureUnlockControllers[0].UnlockStatus);
        Assert.Equal(1, progression.CampStructureUnlockControllers[1].CurrentDownpayment);
        Assert.Equal(UnlockStatus.locked, progression.CampStructureUnlockControllers[1].UnlockStatus);
    }
}
