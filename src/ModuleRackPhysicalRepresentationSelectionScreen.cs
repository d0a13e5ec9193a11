/*
 * Shows a rack view only during the character selection phase and only while its first socket
 * holds a module. It is re-evaluated at Start, on rack composition changes and on game phase
 * changes.
 */
using UnityEngine;

public class ModuleRackPhysicalRepresentationSelectionScreen : ModuleRackPhysicalRepresentation, IRepresentation
{
    public override bool IsVisible()
    {
        // The rack needs at least one socket; only socket 0 is checked.
        return ModuleRack.Sockets[0].Module && BasicManager<Game>.instance.GamePhase == GamePhase.characterSelection;
    }

    public override void Start()
    {
        base.Start();
        // Visibility is set before the listeners attach, since they only fire on later changes.
        RefreshVisibility();
        ModuleRack.moduleCompositionChanged.AddListener(RefreshVisibility);
        BasicManager<Game>.instance.GamePhaseChanged += RefreshVisibility; 
    }
    
    public override void OnDestroy()
    {
        base.OnDestroy();
        ModuleRack.moduleCompositionChanged.RemoveListener(RefreshVisibility);
        if (BasicManager<Game>.IsInstanceValid)
        {
            BasicManager<Game>.instance.GamePhaseChanged -= RefreshVisibility; 
        }
    }
}
