/*
 * Checks each rule CampStructureUnlockController.AllowsDownpayment applies, on a scene started
 * without designer content. One locked structure depends on one unlocked prerequisite registered
 * in the shared progression manager, and one plasma is on a hand-made economy. The test starts
 * from a case that is allowed, then breaks one condition at a time.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// When a camp structure takes a plasma downpayment toward its unlock.
/// </summary>
public class CampTests
{
    [Fact]
    public void AllowsDownpayment_OncePerVisit_ForALockedLegalStructureWithUnlockedPrerequisites_WhilePlasmaIsLeft()
    {
        // A fresh data folder per run keeps saved progress from another run out of this one.
        Environment.SetEnvironmentVariable("PROGRAM_DATA_PATH", Path.Combine(Path.GetTempPath(), "program-camp-test-" + Guid.NewGuid()));
        ProgramHost.Setup();
        EconomyManager economy = new GameObject("economy").AddComponent<EconomyManager>();
        ProgressionManager progression = BasicManager<ProgressionManager>.instance;
        GameScope scope = BasicManager<ScopeManager>.instance.ModuleScope;
        CampStructureUnlockController prerequisite = NewController();
        prerequisite.UnlockStatus = UnlockStatus.unlocked;
        // The prerequisite is looked up through the shared progression manager's list. The finally
        // block removes it again, even when an assertion fails.
        progression.CampStructureUnlockControllers.Add(prerequisite);
        CampStructureUnlockController structure = NewController();
        structure.Configuration.EarliestLegalScope = scope;
        structure.Configuration.Prerequisites.Add(prerequisite.Configuration);
        GameObject visitObject = new GameObject("visit");
        // The object is made inactive before AddComponent, so the visit component does not wake.
        // The test only uses its CampStructureDownpayments map.
        visitObject.SetActive(false);
        LevelSequenceCampVisit visit = visitObject.AddComponent<LevelSequenceCampVisit>();
        economy.Plasma = 1;
        try
        {
            // Every later check changes one condition, asserts refusal, and restores it before the
            // next. Each False therefore comes from that change alone: a downpayment already made
            // this visit, zero plasma, a locked prerequisite, a structure already unlocking,
            // unlocking illegal in run mode, or a scope not yet legal.
            Assert.True(structure.AllowsDownpayment(visit));
            visit.CampStructureDownpayments[structure.Configuration] = true;
            Assert.False(structure.AllowsDownpayment(visit));
            visit.CampStructureDownpayments[structure.Configuration] = false;
            economy.Plasma = 0;
            Assert.False(structure.AllowsDownpayment(visit));
            economy.Plasma = 1;
            prerequisite.UnlockStatus = UnlockStatus.locked;
            Assert.False(structure.AllowsDownpayment(visit));
            prerequisite.UnlockStatus = UnlockStatus.unlocked;
            structure.UnlockStatus = UnlockStatus.unlocking;
            Assert.False(structure.AllowsDownpayment(visit));
            structure.UnlockStatus = UnlockStatus.locked;
            structure.UnlockIllegalInRunMode = true;
            Assert.False(structure.AllowsDownpayment(visit));
            structure.UnlockIllegalInRunMode = false;
            // One scope step past the current module scope makes the structure's earliest legal
            // scope lie in the future.
            structure.Configuration.EarliestLegalScope = scope + 1;
            Assert.False(structure.AllowsDownpayment(visit));
        }
        finally
        {
            progression.CampStructureUnlockControllers.Remove(prerequisite);
        }
    }

    private static CampStructureUnlockController NewController()
    {
        CampStructureUnlockController controller = new GameObject("unlock").AddComponent<CampStructureUnlockController>();
        controller.Configuration = ScriptableObject.CreateInstance<CampStructureConfiguration>();
        return controller;
    }
}
