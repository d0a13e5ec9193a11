/*
 * Holds an in-progress wire drag between a first jack and a second jack. Setting SecondJack fires
 * change events on the wiring controller and the wire. TryExecute checks the pair in a fixed order
 * and reports the first failure on the second jack. On success it replaces any existing wire on
 * that jack, plugs in the new wire, updates its length, notifies the first module's wiring, clears
 * the controller's current operation and destroys this component.
 */
using UnityEngine;

[System.Serializable]
public class WiringOperation : MonoBehaviour
{
    public Wire Wire;
    [SerializeField] Jack _firstJack;
    public Jack FirstJack
    {
        get
        {
            return _firstJack;
        }
        set
        {
            _firstJack = value;
        }
    }
    [SerializeField] Jack _secondJack;
    public Jack SecondJack
    {
        get
        {
            return _secondJack;
        }
        set
        {
            _secondJack = value;
            // Events fire on every assignment, including null. The hover sound plays only when
            // navigation input is in use.
            ModularScreen.instance.wiringController.wiringOperationChanged.Invoke();
            Wire.wiredJacksChanged.Invoke();
            if (_secondJack != null)
            {
                if (InputManager.instance.IsUsingNavigation)
                {
                    _secondJack.RepresentationConfig.PhysicalRepresentation().SoundConfig.Play("hover");
                }
            }
        }
    }
    /// <summary>
    /// Skips only the jack color mismatch check; every other check still applies.
    /// </summary>
    public bool forceThrough;

    public bool TryExecute()
    {
        if (!FirstJack)
        {
            return false;
        }

        // Choosing the first jack again cancels the operation without showing an error.
        if (FirstJack == SecondJack)
        {
            ModularScreen.instance.wiringController.CancelCurrentWiringOperation();
            return false;
        }

        if (!forceThrough)
        {
            if (SecondJack.ColorMismatch())
            {
                SecondJack.ThrowError("error-jackcolormismatch");
                return false;
            }
        }

        // From here on, each failed check reports its error key on the second jack and returns
        // false. The operation stays in place for another try.
        if (SecondJack.Module.SocketPlacement.Rack && SecondJack.Module.SocketPlacement.Rack.IsLive)
        {
            SecondJack.ThrowError("error-wiringliverack");
            return false;
        }

        if (SecondJack.ModuleRack.wiringConfig && !SecondJack.ModuleRack.wiringConfig.AllowsWiring)
        {
            SecondJack.ThrowError("error-rackwiringimpossible");
            return false;
        }

        if (SecondJack.Module.StatusEffectBucket.HasStatusEffect("status-modulecooldown"))
        {
            SecondJack.ThrowError("name-status-modulecooldown");
            return false;
        }

        if (SecondJack.Module.StatusEffectBucket.HasStatusEffect("status-moduleoutoforder"))
        {
            SecondJack.ThrowError("name-status-moduleoutoforder");
            return false;
        }

        if (SecondJack.lockConfig.CannotBeWired())
        {
            SecondJack.ThrowError("error-jacklocked");
            return false;
        }

        // Two jacks of the same kind, both input or both output, report the same error key.
        if (FirstJack is InputJack && SecondJack is InputJack)
        {
            SecondJack.ThrowError("error-inputtooutput");
            return false;
        }

        if (FirstJack is OutputJack && SecondJack is OutputJack)
        {
            SecondJack.ThrowError("error-inputtooutput");
            return false;
        }

        if (SecondJack is OutputJack && SecondJack.Module.StatusEffectBucket.HasStatusEffect("status-modulecrust"))
        {
            SecondJack.ThrowError("error-module-encrusted");
            return false;
        }


        if (FirstJack.Module == SecondJack.Module)
        {
            SecondJack.ThrowError("error-wiringsamemodule");
            return false;
        }

        if (SecondJack.pluggingConfig.IsWiringCircular(this))
        {
            SecondJack.ThrowError("error-cannotwirecircular");
            return false;
        }

        // An existing wire on the target jack is unplugged and its object destroyed before the new
        // wire is plugged in.
        if (SecondJack.pluggingConfig.Wire)
        {
            Wire oldWire = SecondJack.pluggingConfig.Wire;
            oldWire.Unplug();
            Destroy(oldWire.gameObject);
        }

        SecondJack.pluggingConfig.PlugIn(Wire);
        SecondJack.pluggingConfig.SoundConfig?.Play("establishConnection");

        // Length is recomputed only once both ends are set.
        Wire.CalculateLength();

        FirstJack.Module.ModuleWiring.wiringChanged.Invoke();

        ModularScreen.instance.wiringController.CurrentWiringOperation = null;
        Destroy(this);
        return true;
    }
}
