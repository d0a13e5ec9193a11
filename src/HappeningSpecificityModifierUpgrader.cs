/*
 * Upgrades a passthrough module the player places in the station's first socket by attaching the
 * _statusUpgrade status effect. When Enter finds no eligible module, it marks the station used,
 * swaps the description and places the module from _modifierToFindTextAsset in socket 0 instead.
 * Click checks, in order, for an already-used station, an empty rack and a use already running.
 * Use takes the rack's first module, jitters and buffs it, attaches a fresh status effect and
 * raises ModificationChanged. It then marks the station used, plays the animation commands, clears
 * the visuals and selects the module again.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class HappeningSpecificityModifierUpgrader : HappeningSpecificityModuleStation
{
    /// <summary>
    /// Localization keys for the fallback description and the two error messages.
    /// </summary>
    private const string DescriptionCodeWhenNoModifierToUpgrade = "happening-modifierupgrader-description2";
    private const string MessageCodeAlreadyUsed = "happening-error-alreadyused";
    private const string MessageCodeNoModule = "happening-error-nomodule";
    [SerializeField] private LocalizedDisplay _descriptionDisplay;
    [SerializeField] private ModuleType _moduleTypePassthroughModule;
    [SerializeField] private StatusEffectConfig _statusUpgrade;
    [SerializeField] private TextAsset _modifierToFindTextAsset;
    [SerializeField] private Module _upgradedModule;

    public bool IsModuleValid(Module module)
    {
        // Eligible means a passthrough module that does not yet carry the status-moduleupgrade
        // effect and is not locked to a rack, so each module can be upgraded only once.
        return module.Configuration.PrimaryType == this._moduleTypePassthroughModule && module.StatusEffectBucket.HasStatusEffect("status-moduleupgrade") == false && module.SocketPlacement.IsLockedToRack() == false;
    }
    
    private bool PlayerHasNoModifierToUpgrade()
    {
        // Applies the same three tests as IsModuleValid to every squad module, and is true when
        // none passes, including for an empty squad.
        return !BasicManager<RunManager>.instance.currentRun.playerSquad.Modules().Any(x => x.Configuration.PrimaryType == this._moduleTypePassthroughModule && !x.StatusEffectBucket.HasStatusEffect("status-moduleupgrade") && !x.SocketPlacement.IsLockedToRack());
    }

    public override void Enter()
    {
        if (this.PlayerHasNoModifierToUpgrade())
        {
            this.Status = HappeningStationStatus.hasBeenUsed;
            this._descriptionDisplay.localizedStringID = DescriptionCodeWhenNoModifierToUpgrade;
            this._descriptionDisplay.RefreshDisplayText();
            
            this.InstantiateModuleToFind();
            this.happening.statusChanged.Invoke();
            // Selects the placed fallback module after statusChanged has fired.
            this.ForceSelectionToModule(this._upgradedModule);
        }
        
        base.Enter();
    }

    protected void InstantiateModuleToFind()
    {
        this._upgradedModule = BasicManager<ModuleFactory>.instance.InstantiateModule(this._modifierToFindTextAsset, false, false);
        this._upgradedModule.SocketPlacement.SetToSocket(this.ModuleRack.Sockets[0], false, true);
        this.ModuleRack.Sockets[0].interactivity.DropForbidden = true;
    }

    public override void Click()
    {
        base.Click();

        if (this.Status == HappeningStationStatus.hasBeenUsed)
        {
            this.happening.levelSequence.Level.SoundConfig?.Play("error");
            BasicManager<MessagingManager>.instance.CreateScreenMessage(BasicManager<ScreenManager>.instance.eventScreenRight, MessageType.error, happening, MessageCodeAlreadyUsed);
        }
        else if (this.IsModulePlaced() == false)
        {
            // This branch only shows a message; no error sound is played.
            BasicManager<MessagingManager>.instance.CreateScreenMessage(BasicManager<ScreenManager>.instance.eventScreenRight, MessageType.error, happening, MessageCodeNoModule);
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
        // Overwrites the field with the module actually placed in the rack.
        this._upgradedModule = this.ModuleRack.Modules[0];
        
        this.ForceSelectionToModule(this._upgradedModule);
        
        this.Status = HappeningStationStatus.inUse;
        // The module stays still for 0.3 s, then jitters for 1 s before the upgrade is attached.
        yield return BasicManager<TimingManager>.instance.WaitForSeconds(0.3f);
        this._upgradedModule.ModulePhysicalRepresentation.Animator.SetBool("isJittering", true);
        this._upgradedModule.StatusEffectBucket.IsAffected = StatusAffection.buffed;
        yield return BasicManager<TimingManager>.instance.WaitForSeconds(1f);
        // A new effect instance is built for each use from the serialized config.
        var modifier = BasicManager<StatusEffectsFactory>.instance.InstantiateStatusEffect(this._statusUpgrade);
        this._upgradedModule.StatusEffectBucket.AttachStatusEffect(modifier, false);
        // Raises ModificationChanged so listeners pick up the attached effect.
        this._upgradedModule.modificationConfig.ModificationChanged.Invoke();
        // Marked used before the animation commands run, so clicks during them get the
        // already-used error.
        this.Status = HappeningStationStatus.hasBeenUsed;
        
        foreach (var commands in this._animationCommandsOnAction)
        {
            yield return commands.Execute(BasicManager<SequenceQueue>.instance.CurrentSequence);
        }

        this._upgradedModule.ModulePhysicalRepresentation.Animator.SetBool("isJittering", false);
        this._upgradedModule.StatusEffectBucket.IsAffected = StatusAffection.none;
        // Selects the module again once its visuals are back to normal.
        this.ForceSelectionToModule(this._upgradedModule);
    }
    
}
