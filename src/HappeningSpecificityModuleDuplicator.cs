/*
 * Copies the module the player places in the station's first socket into a new module in the
 * second socket. Click refuses while the station is in use or already used, and when no module is
 * placed; otherwise it starts Use. Use locks socket 0, buffs and jitters the source, waits 1.25 s,
 * then rebuilds the module from its data object, restores its trading data, gives it to the player
 * and sets it into socket 1. After the animation commands and a short wait, both modules return to
 * normal and the copy is selected. GetReference and GetTargets report the copy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HappeningSpecificityModuleDuplicator : HappeningSpecificityModuleStation
{
    /// <summary>
    /// Modules that carry this status effect are refused by IsModuleValid.
    /// </summary>
    [SerializeField] private StatusEffectConfig _statusModuleSalvaged;
    /// <summary>
    /// Assigned in Use, so GetReference returns the copy only after a duplication has run.
    /// </summary>
    [SerializeField] private Module _duplicatedModule;

    public override Basic GetReference(BasicSequence sequence = null)
    {
        return _duplicatedModule;
    }
    
    public override List<Basic> GetTargets(BasicSequence sequence = null)
    {
        return new List<Basic>(){_duplicatedModule};
    }

    public bool IsModuleValid(Module module)
    {
        // Valid means the module lacks the salvaged status effect and is not locked to a rack.
        return module.StatusEffectBucket.HasStatusEffect(_statusModuleSalvaged, false) == false && module.SocketPlacement.IsLockedToRack() == false;
    }

    public override void Click()
    {
        base.Click();

        // Treating inUse like hasBeenUsed makes clicks during the running Use show the error
        // instead of starting another copy.
        if (this.Status == HappeningStationStatus.hasBeenUsed || this.Status == HappeningStationStatus.inUse)
        {
            this.happening.levelSequence.Level.SoundConfig?.Play("error");
            BasicManager<MessagingManager>.instance.CreateScreenMessage(BasicManager<ScreenManager>.instance.eventScreenRight, MessageType.error, happening, "error-happening-station-alreadyused");
        }
        else if (this.IsModulePlaced() == false)
        {
            this.happening.levelSequence.Level.SoundConfig?.Play("error");
            BasicManager<MessagingManager>.instance.CreateScreenMessage(BasicManager<ScreenManager>.instance.eventScreenRight, MessageType.error, happening, "happening-error-nomodule");
        }
        else
        {
            this.StartCoroutine(this.Use());
        }
    }
    
    public override IEnumerator Use()
    {
        this.happening.SoundConfig.Play("launch");
        this.ModuleRack.Sockets[0].interactivity.DropForbidden = true;
        // The source is read directly from socket 0; Click has already checked that a module is
        // placed.
        var moduleToDuplicate = this.ModuleRack.Sockets[0].Module;
        this.ForceSelectionToModule(moduleToDuplicate);
        
        this.Status = HappeningStationStatus.inUse;
        moduleToDuplicate.StatusEffectBucket.IsAffected = StatusAffection.buffed;
        moduleToDuplicate.ModulePhysicalRepresentation.Animator.SetBool("isJittering", true);
        yield return BasicManager<TimingManager>.instance.WaitForSeconds(1.25f);

        // The module is written into a fresh data object and built back from it; the as cast gives
        // null if ToDataObject returns some other type.
        var dataObjectToDuplicate = moduleToDuplicate.ToDataObject(new DataObjectModule()) as DataObjectModule;
        this._duplicatedModule = BasicManager<ModuleFactory>.instance.InstantiateModule(dataObjectToDuplicate);
        // Trading state is restored from the copied data as a separate step after the module is
        // built.
        this._duplicatedModule.ModuleTrading.EstablishFromDataObject(dataObjectToDuplicate.TradingConfig);
        // The copy is set as the player's own, whatever the source's trading data said.
        this._duplicatedModule.ModuleTrading.BelongsToPlayer = true;
        // Requires the rack to have a second socket, which receives the copy.
        this._duplicatedModule.SocketPlacement.SetToSocket(this.ModuleRack.Sockets[1], true, true);
        this._duplicatedModule.StatusEffectBucket.IsAffected = StatusAffection.buffed;
        this._duplicatedModule.ModulePhysicalRepresentation.Animator.SetBool("isJittering", true);
        
        // Marked used before the animation commands run, so further clicks show the already-used
        // error.
        this.Status = HappeningStationStatus.hasBeenUsed;
        
        foreach (var commands in this._animationCommandsOnAction)
        {
            yield return commands.Execute(BasicManager<SequenceQueue>.instance.CurrentSequence);
        }
        
        yield return new WaitForSeconds(0.25f);
        moduleToDuplicate.StatusEffectBucket.IsAffected = StatusAffection.none;
        moduleToDuplicate.ModulePhysicalRepresentation.Animator.SetBool("isJittering", false);
        this._duplicatedModule.StatusEffectBucket.IsAffected = StatusAffection.none;
        this._duplicatedModule.ModulePhysicalRepresentation.Animator.SetBool("isJittering", false);
        // Selection ends on the copy, matching what GetReference now returns.
        this.ForceSelectionToModule(this._duplicatedModule);
    }
    
}
