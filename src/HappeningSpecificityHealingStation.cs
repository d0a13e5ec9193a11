/*
 * Runs a healing station event that, on entering, always marks itself used and places a module for
 * the player to find in socket 0, with drops there forbidden. The module is picked from party
 * health: a health enhancer when no player character is wounded, otherwise a potion when any is
 * low, otherwise a revitalizing screen. Click reports an error while the status is hasBeenUsed,
 * and otherwise runs Use, which heals each player character with a charge of 1.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class HappeningSpecificityHealingStation : HappeningSpecificityModuleStation
{
    [SerializeField] private TextAsset _revitalizingScreenToFind;
    [SerializeField] private TextAsset _potionToFind;
    [SerializeField] private TextAsset _healthEnhancerToFind;
    [SerializeField] private LocalizedDisplay descriptionDisplay;
    [SerializeField] private Module _moduleToFind;
    
    /// <summary>
    /// Checks Characters(), whereas InstantiateModuleToFind checks PlayerCharacters().
    /// </summary>
    protected bool PlayerIsAlreadyHealed()
    {
        return BasicManager<RunManager>.instance.currentRun.playerSquad.Characters().All(x => !x.HPConfig.IsWounded());
    }
    
    public override void Enter()
    {
        // Set before base.Enter, so the station starts out as already used.
        this.Status = HappeningStationStatus.hasBeenUsed;
        this.descriptionDisplay.localizedStringID = "happening-healingstation-description2";
        this.descriptionDisplay.RefreshDisplayText();
        
        this.InstantiateModuleToFind();
        this.happening.statusChanged.Invoke();
        this.ForceSelectionToModule(this._moduleToFind);
        
        base.Enter();
    }
    
    protected void InstantiateModuleToFind()
    {
        // The unwounded test comes first, so a party where no one is wounded gets the enhancer
        // even though the low check would also be false.
        if (BasicManager<RunManager>.instance.currentRun.playerSquad.PlayerCharacters().All(x => !x.HPConfig.IsWounded()))
        {
            this._moduleToFind = BasicManager<ModuleFactory>.instance.InstantiateModule(this._healthEnhancerToFind, false, false);
        }
        else if (BasicManager<RunManager>.instance.currentRun.playerSquad.PlayerCharacters().Any(x => x.HPConfig.IsLow()))
        {
            this._moduleToFind = BasicManager<ModuleFactory>.instance.InstantiateModule(this._potionToFind, false, false);
        }
        else
        {
            this._moduleToFind = BasicManager<ModuleFactory>.instance.InstantiateModule(this._revitalizingScreenToFind, false, false);
        }
        
        // The module is placed and the socket locked only when instantiation returned a module.
        if(this._moduleToFind != null)
        {
            this._moduleToFind.SocketPlacement.SetToSocket(this.ModuleRack.Sockets[0], false, true);
            this.ModuleRack.Sockets[0].interactivity.DropForbidden = true;
        }
    }

    public override void Click()
    {
        base.Click();

        if (this.Status == HappeningStationStatus.hasBeenUsed)
        {
            this.happening.levelSequence.Level.SoundConfig?.Play("error");
            BasicManager<MessagingManager>.instance.CreateScreenMessage(BasicManager<ScreenManager>.instance.eventScreenRight, MessageType.error, happening, "error-happening-station-alreadyused");
        }
        else
        {
            this.StartCoroutine(this.Use());
        }
    }
    
    public override IEnumerator Use()
    {
        this.Status = HappeningStationStatus.inUse;
        // Status stays inUse during this short wait before healing.
        yield return BasicManager<TimingManager>.instance.WaitForSeconds(0.15f);
        foreach (var character in BasicManager<RunManager>.instance.currentRun.playerSquad.PlayerCharacters())
        {
            // Each player character receives its own charge of 1.
            character.HPConfig.Heal(Charge.Instantiate(this.happening.levelSequence, 1));
        }

        this.Status = HappeningStationStatus.hasBeenUsed;
    }
}
