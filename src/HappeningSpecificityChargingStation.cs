/*
 * Runs a charging station event that tops up one storage module the player drops into the
 * station's first rack socket. When Enter finds no squad module that IsModuleValid would accept,
 * it marks the station used, swaps the description text and places a battery module built from
 * batteryToFindFileName in socket 0 instead. Click checks the status and whether a module is
 * placed, in that order, before it starts the Use coroutine. Use takes the module from the rack,
 * pushes a charge of 2 into it, plays the station's animation commands and then resolves the level
 * sequence's subsequences.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class HappeningSpecificityChargingStation : HappeningSpecificityModuleStation
{
    /// <summary>
    /// Module type that counts as a storage module; IsModuleValid and PlayerHasNoStorageToCharge
    /// both compare PrimaryType against it.
    /// </summary>
    [SerializeField] private ModuleType _moduleTypeStorageModule;
    [SerializeField] private string batteryToFindFileName;
    [SerializeField] private LocalizedDisplay descriptionDisplay;
    /// <summary>
    /// Written by InstantiateModuleToFind or by Use, and returned by GetReference and GetTargets,
    /// so those report whichever module was set last.
    /// </summary>
    [SerializeField] private Module _storageCellToCharge;

    public override Basic GetReference(BasicSequence sequence = null)
    {
        return _storageCellToCharge;
    }

    public override List<Basic> GetTargets(BasicSequence sequence = null)
    {
        return new List<Basic>(){_storageCellToCharge};
    }
    
    /// <summary>
    /// A module qualifies when its type matches, it is below max charge and it is not locked to a
    /// rack; for example, 3 of 4 charge qualifies and 4 of 4 does not.
    /// </summary>
    public bool IsModuleValid(Module module)
    {
        return module.Configuration.PrimaryType == _moduleTypeStorageModule && module.ChargeConfig.CurrentChargeValue < module.ChargeConfig.maxCharge && module.SocketPlacement.IsLockedToRack() == false;
    }
    
    protected bool PlayerHasNoStorageToCharge()
    {
        // Applies the same three tests as IsModuleValid to every squad module, and returns true
        // when none passes, including when the squad has no modules.
        return !BasicManager<RunManager>.instance.currentRun.playerSquad.Modules().Any(x => x.Configuration.PrimaryType == _moduleTypeStorageModule && x.ChargeConfig.CurrentChargeValue < x.ChargeConfig.maxCharge && x.SocketPlacement.IsLockedToRack() == false);
    }

    public override void Enter()
    {
        if (this.PlayerHasNoStorageToCharge())
        {
            // Setting hasBeenUsed here makes later clicks take the already-used error branch
            // instead of starting Use.
            this.Status = HappeningStationStatus.hasBeenUsed;
            this.descriptionDisplay.localizedStringID = "happening-chargingstation-description2";
            this.descriptionDisplay.RefreshDisplayText();
            
            // The found module is placed before statusChanged fires, so listeners already see it
            // sitting in socket 0.
            this.InstantiateModuleToFind();
            this.happening.statusChanged.Invoke();
            this.ForceSelectionToModule(this._storageCellToCharge);
        }
        // base.Enter runs after the fallback setup, whether or not that branch was taken.
        base.Enter();
    }
    
    protected void InstantiateModuleToFind()
    {
        DataObjectModule dataModuleToFind = BasicManager<ModuleFactory>.instance.GetModuleData(this.batteryToFindFileName);
        this._storageCellToCharge = BasicManager<ModuleFactory>.instance.InstantiateModule(dataModuleToFind, false, false);
        this._storageCellToCharge.SocketPlacement.SetToSocket(this.ModuleRack.Sockets[0], false, true);
        // Forbidding drops keeps the player from swapping another module into the socket.
        this.ModuleRack.Sockets[0].interactivity.DropForbidden = true;
    }

    public override void Click()
    {
        base.Click();

        // Checks run in order: already used, then an empty rack, then a silent ignore while inUse,
        // so a second click during Use does not start a second coroutine.
        if (this.Status == HappeningStationStatus.hasBeenUsed)
        {
            this.happening.levelSequence.Level.SoundConfig?.Play("error");
            BasicManager<MessagingManager>.instance.CreateScreenMessage(BasicManager<ScreenManager>.instance.eventScreenRight, MessageType.error, happening, "error-happening-station-alreadyused");
        }
        else if (this.IsModulePlaced() == false)
        {
            this.happening.levelSequence.Level.SoundConfig?.Play("error");
            BasicManager<MessagingManager>.instance.CreateScreenMessage(BasicManager<ScreenManager>.instance.eventScreenRight, MessageType.error, happening, "happening-chargingstation-error-nomodule");
        }
        else if (this.Status != HappeningStationStatus.inUse)
        {
            this.StartCoroutine(this.Use());
        }
    }

    public override IEnumerator Use()
    {
        this.happening.SoundConfig.Play("launch");
        this.ModuleRack.Sockets[0].interactivity.DropForbidden = true;
        // Overwrites the field with the first module in the rack, so GetReference now returns the
        // module being charged.
        this._storageCellToCharge = this.ModuleRack.Modules[0];
        this.ForceSelectionToModule(this._storageCellToCharge);
        
        this.Status = HappeningStationStatus.inUse;
        yield return BasicManager<TimingManager>.instance.WaitForSeconds(1f);
        // Unity's object test is false for a missing or destroyed module, which turns this into a
        // logged warning instead of an exception.
        if (!this._storageCellToCharge)
        {
            Debug.LogWarning("[HappeningChargingStation] No module in charging station", this);
        }
        else
        {
            this._storageCellToCharge.ModulePhysicalRepresentation.Animator.SetBool("isJittering", true);
            this._storageCellToCharge.StatusEffectBucket.IsAffected = StatusAffection.buffed;
            // The charge coroutine is started but not awaited, so the visuals reset 0.25 s later
            // whether or not ReceiveCharge has finished.
            this.StartCoroutine(this._storageCellToCharge.ChargeConfig.ReceiveCharge(this.happening.levelSequence, Charge.Instantiate(this.happening.levelSequence, 2)));
            yield return new WaitForSeconds(0.25f);
            this._storageCellToCharge.StatusEffectBucket.IsAffected = StatusAffection.none;
            this._storageCellToCharge.ModulePhysicalRepresentation.Animator.SetBool("isJittering", false);
        }

        // Status flips to used before the animation commands and subsequences run, so clicks made
        // during them get the already-used error.
        this.Status = HappeningStationStatus.hasBeenUsed;
        foreach (var commands in this._animationCommandsOnAction)
        {
            yield return commands.Execute(BasicManager<SequenceQueue>.instance.CurrentSequence);
        }
        
        yield return StartCoroutine(this.happening.levelSequence.ResolveSubsequences());
    }
    
}
