/*
 * Owns the one in-progress WiringOperation, a component on this object that holds the wire and the
 * first jack. A first jack is rejected when it is locked, sits in a live or non-wiring rack, or
 * its module is cooling down, out of order, or encrusted (output jacks only). On an already wired
 * jack, a right-click deletes the wire, and any other press picks it up from its other end.
 * Otherwise a fresh wire is spawned. Screen layout and focus changes cancel the operation.
 */
using DavidFDev.DevConsole;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ModuleWiringController : MonoBehaviour
{
    [SerializeField] private WiringOperation _currentWiringOperation;
    public WiringOperation CurrentWiringOperation
    {
        get => _currentWiringOperation;
        set
        {
            _currentWiringOperation = value;
            wiringOperationChanged.Invoke();
        }
    }
    public UnityEvent wiringOperationChanged = new UnityEvent();
    
    public void Start()
    {
        BasicManager<ScreenManager>.instance.screenLayoutChanged.AddListener(CancelCurrentWiringOperation);
        ModularScreen.instance.focusConfig.FocusChanged += CancelCurrentWiringOperation;
    }
    
    public bool TryBeginWiringOperation(Jack firstJack, PointerEventData pointerEventData = null)
    {
        if (firstJack.Module.SocketPlacement.Rack && firstJack.Module.SocketPlacement.Rack.IsLive)
        {
            firstJack.ThrowError("error-wiringliverack");
            return false;
        }
        // A rack with no wiring config passes; only a config that forbids wiring rejects.
        if (firstJack.ModuleRack.wiringConfig && !firstJack.ModuleRack.wiringConfig.AllowsWiring)
        {
            firstJack.ThrowError("error-rackwiringimpossible");
            return false;
        }
        if (firstJack.Module.StatusEffectBucket.HasStatusEffect("status-modulecooldown"))
        {
            firstJack.Module.SoundConfig?.Play("error");
            firstJack.Module.RepresentationConfig.CreateWorldMessage("name-status-modulecooldown", MessageType.error);
            return false;
        }
        if (firstJack.Module.StatusEffectBucket.HasStatusEffect("status-moduleoutoforder"))
        {
            firstJack.Module.SoundConfig?.Play("error");
            firstJack.Module.RepresentationConfig.CreateWorldMessage("name-status-moduleoutoforder", MessageType.error);
            return false;
        }
        if (firstJack is OutputJack && firstJack.Module.StatusEffectBucket.HasStatusEffect("status-modulecrust"))
        {
            firstJack.Module.SoundConfig?.Play("error");
            firstJack.Module.SocketPlacement.SoundConfig?.Play("beginDragEncrusted");
            firstJack.Module.RepresentationConfig.CreateWorldMessage("error-module-encrusted", MessageType.error);
            return false;
        }
        if (firstJack.lockConfig.CannotBeWired())
        {
            firstJack.ThrowError("error-jacklocked");
            return false;
        }
        // Applies only when the existing wire has a jack at its other end.
        if (firstJack.pluggingConfig.Wire && firstJack.pluggingConfig.Wire.Other(firstJack))
        {
            // Right-clicking a wired jack deletes the wire from both ends and returns true without
            // starting an operation.
            if (pointerEventData != null && pointerEventData.button == PointerEventData.InputButton.Right)
            {
                Wire wire = firstJack.pluggingConfig.Wire;
                wire.InputJack?.pluggingConfig.RemoveWire();
                wire.OutputJack?.pluggingConfig.RemoveWire();
                Destroy(wire.gameObject);
                return true;
            }
            // The wire is picked up: it is unplugged from the clicked jack and reused, with its
            // other end as the first jack, so the loose end gets re-routed.
            Wire removedWire = firstJack.pluggingConfig.Wire;
            Jack secondJack = removedWire.Other(firstJack);
            firstJack.pluggingConfig.RemoveWire();
            CurrentWiringOperation = gameObject.AddComponent<WiringOperation>();
            CurrentWiringOperation.Wire = removedWire;
            CurrentWiringOperation.FirstJack = secondJack;
            secondJack.Module.ModuleWiring.wiringChanged.Invoke();
            wiringOperationChanged.Invoke();
            return true;
        }
        BeginNewWiringOperation(firstJack);
        return true;
    }

    /// <summary>
    /// The spawned wire is plugged into the first jack at once, so that end is attached before a
    /// second jack is chosen.
    /// </summary>
    private void BeginNewWiringOperation(Jack firstJack)
    {
        Wire wire = firstJack.ModuleRack.wiringConfig.SpawnWire();
        CurrentWiringOperation = gameObject.AddComponent<WiringOperation>();
        CurrentWiringOperation.Wire = wire;
        CurrentWiringOperation.FirstJack = firstJack;
        firstJack.pluggingConfig.PlugIn(wire);
        wiringOperationChanged.Invoke();
    }

    /// <summary>
    /// Unplugs and destroys the operation's wire together with the component, so cancelling after a
    /// pick-up also removes the picked-up wire.
    /// </summary>
    public void CancelCurrentWiringOperation()
    {
        if (CurrentWiringOperation != null)
        {
            if (CurrentWiringOperation.Wire)
            {
                CurrentWiringOperation.Wire.Unplug();
                Destroy(CurrentWiringOperation.Wire.gameObject);
            }
            Destroy(CurrentWiringOperation);
            CurrentWiringOperation = null;
        }
    }
    
    public void OnDestroy()
    {
        if (BasicManager<ScreenManager>.IsInstanceValid)
        {
           BasicManager<ScreenManager>.instance.screenLayoutChanged.RemoveListener(CancelCurrentWiringOperation);
        }
        ModularScreen.instance.focusConfig.FocusChanged -= CancelCurrentWiringOperation;
    }
}
