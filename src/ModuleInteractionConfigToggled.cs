/*
 * Input handling for modules whose ability is a toggle. Submit and cancel first try TrySubmit's
 * location actions, and only when none apply do they toggle the module or switch it off. Pointer
 * clicks are refused while a wiring operation is active. Otherwise a left click shows the tooltip,
 * and during a run a right click passes the module to the other character or out of a store or
 * station, while a middle click moves it to or from the backpack.
 */
using System.Collections.Generic;
using DG.Tweening;
using KBCore.Refs;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;


public class ModuleInteractionConfigToggled : ModuleInteractionConfigAbstract
{
    protected ModuleAbilityWithToggle AbilityWithToggle
    {
        get { return Module.ModuleAbility as ModuleAbilityWithToggle; }
    }
    protected override void OnInputSubmit(GameInputController inputController) {
        if (!TrySubmit(inputController)) {
            AbilityWithToggle.TryToggle();
        }
    }

    protected override void OnInputCancel(GameInputController inputController) {
        if (!TrySubmit(inputController)) {
            AbilityWithToggle.TryToggleOff();
        }
    }

    /// <summary>
    /// Returns the squad partner of the character owning the rack, or of the focused character when
    /// the rack belongs to a Backpack; null otherwise.
    /// </summary>
    PlayerCharacter GetUnfocusedCharacter(SocketModule socket) {
        if (socket.Rack.Owner is Backpack) {
            if (ModularScreen.instance.focusConfig.Focusing is PlayerCharacter character) {
                return RunManager.instance.currentRun.playerSquad.OtherCharacter(character) as PlayerCharacter;
            }
        }
        if (socket.Rack.Owner is PlayerCharacter a) {
            return RunManager.instance.currentRun.playerSquad.OtherCharacter(a) as PlayerCharacter;
        }
        return null;
    }

    protected override void OnPointerClick(BaseEventData eventData) {
        if (ModularScreen.instance.wiringController.CurrentWiringOperation != null) {
            Module.SoundConfig?.Play("error");
            Module.RepresentationConfig.CreateWorldMessage("worldmessage-module-nofreejacktowire", MessageType.error);
            return;
        }
        var pointerEventData = eventData as PointerEventData;
        if (pointerEventData == null) {
            return;
        }
        // Button 0 is the left button in PointerEventData.InputButton.
        if (pointerEventData.button == 0) {
            Module.RepresentationConfig.RepresentationTooltip().HardShow();
        }
        else if (RunManager.instance.currentRun && pointerEventData.button == PointerEventData.InputButton.Right) {
            if (Module.Owner() is StoreModular || Module.Owner() is HappeningSpecificityModuleStation) {
                Module.SocketPlacement.TryPassToFocusedCharacter(ModuleSocketPlacement.PreferedPositionZaltavelal.right);
            }
            else {
                // Captured before the pass, so the message is placed at the socket the module
                // leaves and names the partner of that rack's owner.
                SocketModule socket = Module.SocketPlacement.Socket;
                if (Module.SocketPlacement.TryPassToUnfocusedCharacter()) {
                    // The dollar-delimited keys are substituted into the message: the partner's
                    // short name, and an icon tag built from its configuration name.
                    socket.RepresentationConfig.CreateWorldMessage("worldmessage-passedtounfocusedrack", MessageType.error, new Dictionary<string, string>{
                        {"$OTHERCHARACTER$", GetUnfocusedCharacter(socket).ShortName()},
                        {"$OTHERCHARACTERICON$", "$" + GetUnfocusedCharacter(socket).CharacterConfiguration.name + "-icon$"}
                    });
                }
            }
            // Any reposition in progress is cancelled after a right click, whether or not the pass
            // succeeded.
            ModularScreen.instance.repositionController.CancelCurrentRepositionOperation();
        }
        else if (RunManager.instance.currentRun && pointerEventData.button == PointerEventData.InputButton.Middle) {
            if (Module.Owner() is StoreModular || Module.Owner() is HappeningSpecificityModuleStation) {
                Module.SocketPlacement.TryPassToFocusedCharacter(ModuleSocketPlacement.PreferedPositionZaltavelal.right);
            }
            else {
                Module.SocketPlacement.TryPassToAndFromBackpack();
            }
            ModularScreen.instance.repositionController.CancelCurrentRepositionOperation();
        }
    }
}
