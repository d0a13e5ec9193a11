/*
 * Input handling for modules that carry jacks and wires. After TrySubmit's location actions,
 * submit starts wiring from a free jack, re-routes the module's only wire, or switches to module
 * state; cancel removes every wire. During a wiring operation a click cancels it on the right
 * button, or else completes it at the jack nearest the click. Outside wiring, clicks match the
 * toggled config's tooltip and passing controls, and the accumulator subclass chooses its starting
 * jack by charge.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using KBCore.Refs;
using UnityEngine;
using UnityEngine.EventSystems;


public class ModuleInteractionConfigWired : ModuleInteractionConfigAbstract
{
    protected override void OnInputSubmit(GameInputController inputController) {
        if (!TrySubmit(inputController)) {
            IEnumerable<Jack> jacks = Module.ModuleWiring.GetUnwiredJacks();
            IEnumerable<Jack> wired = Module.ModuleWiring.WiredJacks;

            // The operation starts from the jack GetFirstFreeJackToWire picks; if the controller
            // refuses, the selection is cleared so no stale jack stays selected.
            if (jacks.Count() > 0) {
                inputController.SelectedJack = GetFirstFreeJackToWire(jacks);
                
                if (ModularScreen.instance.wiringController.TryBeginWiringOperation(inputController.SelectedJack)) {
                    inputController.ChangeState(GameInputController.State.Wiring);
                }
                else {
                    inputController.SelectedJack = null;
                }
            }
            else if (wired.Count() == 1) {
                var currentWire = wired.First();
                var otherJack = currentWire.pluggingConfig.OtherJack();
                // The wire's current partner is excluded, so the preset target always differs from
                // where the wire was.
                List<Jack> options = Module.SocketPlacement.Rack.wiringConfig.GetAvailableJacksToWire(currentWire).Where(x => x != otherJack).ToList();
                if (options.Count > 0) {
                    var secondJack = options.First();
                    // Wires are removed before the new operation begins; if removal fails, nothing
                    // else happens.
                    if (Module.ModuleWiring.TryRemoveAllWires(true)) {
                        if (ModularScreen.instance.wiringController.TryBeginWiringOperation(currentWire)) {
                            inputController.SelectedJack = currentWire;
                            ModularScreen.instance.wiringController.CurrentWiringOperation.SecondJack = secondJack;
                            inputController.ChangeState(GameInputController.State.Wiring);
                        }
                    }
                }
                else {
                    // With no alternative target, submit simply unplugs the module.
                    Module.ModuleWiring.TryRemoveAllWires(true);
                }
            }
            else if (Module.ModuleWiring.Jacks.Count() > 0) {
                inputController.ChangeState(GameInputController.State.Module);
            }
        }
    }

    /// <summary>
    /// Cancel skips TrySubmit and unplugs every wire of the module.
    /// </summary>
    protected override void OnInputCancel(GameInputController inputController) {
        Module.ModuleWiring.TryRemoveAllWires(true);
    }

    /// <summary>
    /// Same lookup as in the toggled config; null when the rack owner is neither a Backpack nor a
    /// PlayerCharacter.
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
            // A right click during wiring aborts the operation instead of plugging.
            if (eventData is PointerEventData pointerEventData && pointerEventData.button == PointerEventData.InputButton.Right) {
                ModularScreen.instance.wiringController.CancelCurrentWiringOperation();
                return;
            }
            // The possible-jack list is built twice, once to test for any and once to choose; with
            // none, an error sound and message are shown.
            if (Module.ModuleWiring.GetJacksPossibleToPlug(ModularScreen.instance.wiringController.CurrentWiringOperation).Count > 0) {
                // Picks the jack whose physical representation is closest to the click's raycast
                // world point, then attempts the operation; with jacks 0.2 and 0.5 units away, the
                // 0.2 one wins.
                ModularScreen.instance.wiringController.CurrentWiringOperation.SecondJack = Module.ModuleWiring.GetJacksPossibleToPlug(ModularScreen.instance.wiringController.CurrentWiringOperation).OrderBy(x => Vector3.Distance(x.RepresentationConfig.PhysicalRepresentation().transform.position, (eventData as PointerEventData).pointerCurrentRaycast.worldPosition)).First();
                ModularScreen.instance.wiringController.CurrentWiringOperation.TryExecute();
            }
            else {
                Module.SoundConfig?.Play("error");
                Module.RepresentationConfig.CreateWorldMessage("worldmessage-module-nofreejacktowire", MessageType.error);
            }
            return;
        }

        // Non-pointer events stop here.
        if (!(eventData is PointerEventData pointerEventData1)) {
            return;
        }
        if (pointerEventData1.button == 0) {
            Module.RepresentationConfig.RepresentationTooltip().HardShow();
        }
        else if (RunManager.instance.currentRun && pointerEventData1.button == PointerEventData.InputButton.Right) {
            if (Module.Owner() is StoreModular || Module.Owner() is HappeningSpecificityModuleStation) {
                Module.SocketPlacement.TryPassToFocusedCharacter(ModuleSocketPlacement.PreferedPositionZaltavelal.right);
            }
            else {
                SocketModule socket = Module.SocketPlacement.Socket;
                if (Module.SocketPlacement.TryPassToUnfocusedCharacter()) {
                    socket.RepresentationConfig.CreateWorldMessage("worldmessage-passedtounfocusedrack", MessageType.error, new Dictionary<string, string>{
                        {"$OTHERCHARACTER$", GetUnfocusedCharacter(socket).ShortName()},
                        {"$OTHERCHARACTERICON$", "$" + GetUnfocusedCharacter(socket).CharacterConfiguration.name + "-icon$"}
                    });
                }
            }
            ModularScreen.instance.repositionController.CancelCurrentRepositionOperation();
        }
        else if (RunManager.instance.currentRun && pointerEventData1.button == PointerEventData.InputButton.Middle) {
            if (Module.Owner() is StoreModular || Module.Owner() is HappeningSpecificityModuleStation) {
                Module.SocketPlacement.TryPassToFocusedCharacter(ModuleSocketPlacement.PreferedPositionZaltavelal.right);
            }
            else {
                Module.SocketPlacement.TryPassToAndFromBackpack();
            }
            ModularScreen.instance.repositionController.CancelCurrentRepositionOperation();
        }
    }

    protected virtual Jack GetFirstFreeJackToWire(IEnumerable<Jack> freeJacks) {
        return freeJacks.First();
    }
}

public class ModuleInteractionConfigAccumulator : ModuleInteractionConfigWired
{
    /// <summary>
    /// At maximum charge it starts from a free output jack, otherwise from a free input jack; it
    /// returns null when no free jack of that kind exists.
    /// </summary>
    protected override Jack GetFirstFreeJackToWire(IEnumerable<Jack> freeJacks) {
        if (Module.ChargeConfig.IsAtMaxCharge) {
            return freeJacks.FirstOrDefault(x => x is OutputJack);
        }
        else {
            return freeJacks.FirstOrDefault(x => x is InputJack);
        }
    }
}
