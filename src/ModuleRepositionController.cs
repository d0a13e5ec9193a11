/*
 * Starts and cancels module drags. A drag request is either refused with an error sound and world
 * message, or handed to a loot selection, station or store. Otherwise a ModuleRepositionOperation
 * component is attached to this object and the module's socket placement is signalled. Every
 * assignment of CurrentRepositionOperation, including null, raises repositionOperationChanged, and
 * a screen layout change cancels any drag in progress.
 */
using UnityEngine;
using UnityEngine.Events;

public class ModuleRepositionController : MonoBehaviour
{
    public ModularScreen modularScreen;

    [SerializeField] private ModuleRepositionOperation _currentRepositionOperation;
    public ModuleRepositionOperation CurrentRepositionOperation
    {
        get => _currentRepositionOperation;
        set
        {
            _currentRepositionOperation = value;
            repositionOperationChanged.Invoke();
        }
    }
    public UnityEvent repositionOperationChanged = new UnityEvent();
    
    public void Start()
    {
        BasicManager<ScreenManager>.instance.screenLayoutChanged.AddListener(CancelCurrentRepositionOperation);
    }
    
    public bool TryBeginRepositionOperation(Module module)
    {
        if (!module)
        {
            return false;
        }
        
        // The checks run in order, so a module in a live rack that fires this turn is refused even
        // when its socket is a loot, station or store one.
        if (module.SocketPlacement.Rack.IsLive && module.ModuleAbility.WillBeFiredThisTurn())
        {
            module.SoundConfig?.Play("error");
            module.RepresentationConfig.CreateWorldMessage("worldmessage-modulelock-cannotdragfromliverack", MessageType.status);
            return false;
        }
        else if (module.SocketPlacement.Socket.Specificity is SocketModuleSpecificityLoot loot)
        {
            return loot.LootSelection.TryPick(module);
        }
        else if (module.SocketPlacement.Socket.interactivity.DragForbidden)
        {
            module.SoundConfig?.Play("error");
            module.RepresentationConfig.CreateWorldMessage("error-socketdoesnotallowdrag", MessageType.error);
            return false;
        }
        else if (module.SocketPlacement.Socket.Rack.Owner is HappeningSpecificityModuleStation station)
        {
            station.TakeModuleFromStation(module);
            return false;
        }
        else if (module.SocketPlacement.Socket.Rack.Owner is StoreModular store)
        {
            store.TakeModuleFromStore(module);
            return false;
        }
        else
        {
            BeginRepositionOperation(module);
            return true;
        }
    }

    private void BeginRepositionOperation(Module module)
    {
        CurrentRepositionOperation = gameObject.AddComponent<ModuleRepositionOperation>();
        CurrentRepositionOperation.Module = module;
        module.SocketPlacement.BeginRepositionOperation.Invoke();
    }

    /// <summary>
    /// Ends the module's drag before destroying the operation component, and clears the property
    /// last so listeners see the cleared value.
    /// </summary>
    public void CancelCurrentRepositionOperation()
    {
        if (CurrentRepositionOperation != null)
        {
            if (CurrentRepositionOperation.Module)
            {
                CurrentRepositionOperation.Module.SocketPlacement.EndRepositionOperation.Invoke();
            }
            Destroy(CurrentRepositionOperation);
            CurrentRepositionOperation = null;
        }
    }
    
    public void OnDestroy()
    {
        if (BasicManager<ScreenManager>.IsInstanceValid)
        {
           BasicManager<ScreenManager>.instance.screenLayoutChanged.RemoveListener(CancelCurrentRepositionOperation);
        }
    }
}
