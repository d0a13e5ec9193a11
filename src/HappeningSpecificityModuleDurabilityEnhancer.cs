/*
 * Hands the player a configured module as soon as the station is entered. Enter marks the station
 * used, creates the module named by moduleToFindFileName, seats it in the rack's first socket with
 * drops there forbidden, and moves selection to it only when navigation input is in use.
 */
using UnityEngine;

public class HappeningSpecificityModuleDurabilityEnhancer : HappeningSpecificityModuleStation
{
    public string moduleToFindFileName;

    [SerializeField]
    private Module _durabilityEnhancer;

    public override void Enter()
    {
        Status = HappeningStationStatus.hasBeenUsed;

        InstantiateModuleToFind();

        happening.statusChanged.Invoke();

        if (BasicManager<InputManager>.IsInstanceValid && BasicManager<InputManager>.instance.IsUsingNavigation)
        {
            ForceSelectionToModule(_durabilityEnhancer);
        }
        base.Enter();
    }

    protected void InstantiateModuleToFind()
    {
        DataObjectModule moduleData = BasicManager<ModuleFactory>.instance.GetModuleData(moduleToFindFileName);

        _durabilityEnhancer = BasicManager<ModuleFactory>.instance.InstantiateModule(moduleData, false, false);
        _durabilityEnhancer.SocketPlacement.SetToSocket(ModuleRack.Sockets[0], false, true);
        ModuleRack.Sockets[0].interactivity.DropForbidden = true;
    }
}
