/*
 * Trash bin rack view placed at a fixed spot under the modular screen. It shows in cheat mode, or
 * while a player character is focused and fewer than six empty sockets remain across the squad's
 * racks plus the bin itself. Hiding it hands its first module back to the squad. It re-evaluates
 * visibility on cheat toggles, focus changes and composition changes of every squad rack present
 * at Start and of its own rack.
 */
using System.Linq;
using UnityEngine;

public class ModuleRackPhysicalRepresentationTrashBin : ModuleRackPhysicalRepresentation
{
    public override bool IsVisible()
    {
        return BasicManager<CheatManager>.instance.CheatMode
            || RacksCrowded();
    }

    protected bool RacksCrowded()
    {
        // Example: squad racks with 2 and 3 empty sockets plus a bin with 0 give a total of 5,
        // which is under 6, so the bin shows. With 6 or more empty sockets it hides unless cheat
        // mode is on.
        return ModularScreen.instance.focusConfig.IsFocusingPlayerCharacter
            && BasicManager<RunManager>.instance.currentRun
            && BasicManager<RunManager>.instance.currentRun.playerSquad.ModuleRacks(true).Append(ModuleRack)
                .SelectMany(x =>
                {
                    return x.EmptySockets();
                }).Count() < 6;
    }

    public override void Start()
    {
        base.Start();
        BasicManager<CheatManager>.instance.ToggledCheatMode += RefreshVisibility;
        ModularScreen.instance.focusConfig.FocusChanged += RefreshVisibility;
        // Only the racks in the squad at Start get this listener.
        foreach (var playerCharacter in BasicManager<RunManager>.instance.currentRun.playerSquad.ModuleRacks(true))
        {
            playerCharacter.moduleCompositionChanged.AddListener(RefreshVisibility);
        }
        ModuleRack.moduleCompositionChanged.AddListener(RefreshVisibility);
        transform.SetParent(ModularScreen.instance.transform);
        transform.localPosition = new Vector3(-3, -3.7f, 0);
        transform.localScale = Vector3.one;
    }

    public override void Show()
    {
        base.Show();
        transform.localPosition = new Vector3(-3, -3.7f, 0);
    }

    public override void Hide()
    {
        base.Hide();
        transform.localPosition = new Vector3(-100, 0, 0);
        // Only the module at index 0 is passed to the squad; the two false arguments are passed
        // through as given.
        if (ModuleRack.Modules.Count > 0) BasicManager<RunManager>.instance.currentRun.playerSquad.Receive(ModuleRack.Modules[0], false, false);
    }
    
    public override void OnDestroy()
    {
        base.OnDestroy();

        if (BasicManager<CheatManager>.IsInstanceValid)
        {
            BasicManager<CheatManager>.instance.ToggledCheatMode -= RefreshVisibility;
        }
        
        if (ModularScreen.instance)
        {
            ModularScreen.instance.focusConfig.FocusChanged -= RefreshVisibility;
        }
        
        ModuleRack?.moduleCompositionChanged.RemoveListener(RefreshVisibility);

        if (BasicManager<RunManager>.IsInstanceValid && BasicManager<RunManager>.instance.currentRun && BasicManager<RunManager>.instance.currentRun.playerSquad)
        {
            // The squad's rack list is copied with ToList before iterating to remove listeners.
            foreach (var playerCharacter in BasicManager<RunManager>.instance.currentRun.playerSquad.ModuleRacks(true).ToList())
            {
                playerCharacter.moduleCompositionChanged.RemoveListener(RefreshVisibility);
            }
        }
    }
}
