/*
 * Shared click and submit routing for module interaction configs. Click first answers a pending
 * query in the current sequence, a firing conflict and then a target choice, then a loot socket's
 * pick, and only otherwise falls through to the subclass's OnPointerClick. TrySubmit performs the
 * location-specific submit actions and returns false when none apply, so subclasses run their own
 * submit behaviour only then.
 */
using Cinemachine;
using DG.Tweening;
using GameplayIngredients.Actions;
using ModularSocketPlacement;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using KBCore.Refs;

public abstract class ModuleInteractionConfigAbstract : InteractionConfig
{
    protected Module Module
    {
        get { return Entity as Module; }
    }

    /// <summary>
    /// Order matters: a module that is both a query option and sitting in a loot socket is taken as
    /// the query answer.
    /// </summary>
    public virtual void Click(BaseEventData eventData) {
        if (Module.IsOptionInNextFiringQuery()) {
            (SequenceQueue.instance.CurrentSequence as QueryModuleFiringConflict).TargetedModule = Module;
        }
        else if (Module.IsPossibleTargetOfTargetQuery()) {
            (SequenceQueue.instance.CurrentSequence as QueryTargetModule).TargetedModule = Module;
        }
        else if (Module.SocketPlacement.Socket.Specificity is SocketModuleSpecificityLoot specificityModuleLooting) {
            specificityModuleLooting.LootSelection.TryPick(Module);
        }
        else {
            OnPointerClick(eventData);
        }
    }

    /// <summary>
    /// Trash-bin sockets dump the module, loot sockets pick it, a Backpack owner passes it to the
    /// focused character with the left preference, and station and store owners use the right; any
    /// other place returns false.
    /// </summary>
    protected bool TrySubmit(GameInputController inputController) {
        bool success = true;
        if (Module.SocketPlacement.Socket.Specificity is SocketModuleSpecificityTrashBin) {
            inputController.Selected = Module.SocketSelectable;
            inputController.SelectedSocket.SoundConfig.Play("dump");
            Destroy(Module);
        }
        else if (Module.SocketPlacement.Socket.Specificity is SocketModuleSpecificityLoot specificityModuleLooting) {
            specificityModuleLooting.LootSelection.TryPick(Module);
        }
        else if (Module.Owner() is Backpack) {
            Debug.Log("Owner is Backpack" + Module.Configuration.name);
            Module.SocketPlacement.TryPassToFocusedCharacter(ModuleSocketPlacement.PreferedPositionZaltavelal.left);
        }
        else if (Module.Owner() is HappeningSpecificityModuleStation) {
            Module.SocketPlacement.TryPassToFocusedCharacter(ModuleSocketPlacement.PreferedPositionZaltavelal.right);
        }
        else if (Module.Owner() is StoreModular) {
            Module.SocketPlacement.TryPassToFocusedCharacter(ModuleSocketPlacement.PreferedPositionZaltavelal.right);
        }
        else {
            success = false;
        }
        return success;
    }

    protected virtual void OnPointerClick(BaseEventData eventData)  {
    }
}
