/*
 * A draggable wire that joins an output jack to an input jack on modules. Setting either jack
 * raises wiredJacksChanged. Queries report which jacks are plugged, the module at the far end,
 * whether the wire is muted and what color it shows. Several of these read the current wiring
 * operation on the ModularScreen singleton. Ending a drag on a wire that is not fully wired
 * cancels that operation, and destroying the wire unplugs both ends and removes it from
 * wiringConfig.wires.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class Wire : Basic, IRepresentable, IInflictable, IHasChargeConfig,
    IDragHandler, IEndDragHandler
{
    [SerializeField] protected RepresentationConfig representationConfig = default;
    public RepresentationConfig RepresentationConfig => representationConfig;

    [SerializeField] protected GravitonChargeConfig chargeConfig = default;
    public GravitonChargeConfig ChargeConfig => chargeConfig;
    /// <summary>
    /// OnDestroy reads this config's wires list, so it must be assigned before the wire is
    /// destroyed.
    /// </summary>
    public ModuleRackWiringConfig wiringConfig = default;
    [SerializeField] protected InflictionConfig inflictionConfig = default;
    public InflictionConfig InflictionConfig => inflictionConfig;

    /// <summary>
    /// Raised on every jack assignment, even when the same jack is assigned again.
    /// </summary>
    public UnityEvent wiredJacksChanged = new UnityEvent();
    
    //Jacks
    [SerializeField] protected OutputJack outputJack = default;
    public OutputJack OutputJack
    {
        get => outputJack;
        set
        {
            outputJack = value;
            wiredJacksChanged.Invoke();
        }
    }

    [SerializeField] protected InputJack inputJack = default;
    public InputJack InputJack
    {
        get => inputJack;
        set
        {
            inputJack = value;
            wiredJacksChanged.Invoke();
        }
    }

    /// <summary>
    /// The input jack comes first. Jacks are tested with Unity's implicit bool, so a destroyed jack
    /// counts as absent.
    /// </summary>
    public Jack[] WiredJacks()
    {
        if (InputJack && OutputJack)
        {
            return (new Jack[] { InputJack, OutputJack });
        }
        if (InputJack)
        {
            return (new Jack[] { InputJack });
        }
        if (OutputJack)
        {
            return (new Jack[] { OutputJack});
        }
        return new Jack[0];
    }

    /// <summary>
    /// Any jack that is not an InputJack, null included, yields InputJack. Whether the jack belongs
    /// to this wire is not checked.
    /// </summary>
    public Jack Other(Jack jack)
    {
        if(jack is InputJack)
        {
            return OutputJack;
        }
        else
        {
            return InputJack;
        }
    }

    /// <summary>
    /// Returns null until both ends are plugged. The output side is tested first, so a wire looping
    /// back to one module returns InputJack.Module.
    /// </summary>
    public Module Other(Module module)
    {
        if(!IsFullyWired())
        {
            return null;
        }
        if(OutputJack.Module == module)
        {
            return InputJack.Module;
        }
        else if(InputJack.Module == module)
        {
            return OutputJack.Module;
        }

        Debug.LogError($"[Wire] Unknown other module than {module.Configuration.name}", this);
        return null;
    }

    public bool IsFullyWired()
    {
        return OutputJack && InputJack;
    }

    public bool IsPartiallyWired()
    {
        return OutputJack || InputJack;
    }

    public bool HasPossibleJacksWhileWiring()
    {
        return ModularScreen.instance.wiringController.CurrentWiringOperation != null
            && ModularScreen.instance.wiringController.CurrentWiringOperation.SecondJack;
    }

    /// <summary>
    /// During any wiring operation, every wire except that operation's own is muted. Otherwise a
    /// fully wired wire is muted only when both modules' physical representations are muted, which
    /// assumes both are ModulePhysicalRepresentation. A partly wired wire is never muted.
    /// </summary>
    public bool IsMuted()
    {
        if(ModularScreen.instance.wiringController.CurrentWiringOperation)
        {
            return ModularScreen.instance.wiringController.CurrentWiringOperation.Wire != this;
        }
        if(WiredJacks().Length == 2)
        {
            return (OutputJack.Module.RepresentationConfig.PhysicalRepresentation() as ModulePhysicalRepresentation).IsMuted()
                && (InputJack.Module.RepresentationConfig.PhysicalRepresentation() as ModulePhysicalRepresentation).IsMuted();
        }
        return false;
    }

    protected bool BothModulesHaveBegunActingThisTurn()
    {
        // This needs both jacks plugged and both modules' abilities to have begun acting this
        // turn.
        return WiredJacks().Length == 2 && WiredJacks()[0].Module.ModuleAbility.HasBegunActingThisTurn && WiredJacks()[1].Module.ModuleAbility.HasBegunActingThisTurn;
    }

    /// <summary>
    /// Precedence when fully wired: viral in either end's raw color wins, then universal in either
    /// end's color, then the output color. While wiring, a universal second jack makes the wire
    /// universal. A partly wired wire takes its one jack's color, and an unplugged wire is
    /// universal.
    /// </summary>
    public JackColor GetCurrentColor()
    {
        if (IsFullyWired())
        {
            if (OutputJack.colorConfig.ColorRaw == JackColor.viral || 
                InputJack.colorConfig.ColorRaw == JackColor.viral)
            {
                return JackColor.viral;
            }
            if (OutputJack.colorConfig.Color == JackColor.universal || InputJack.colorConfig.Color == JackColor.universal)
            {
                return JackColor.universal;
            }
            return OutputJack.colorConfig.Color;
        }
        else if (HasPossibleJacksWhileWiring() && ModularScreen.instance.wiringController.CurrentWiringOperation.SecondJack.colorConfig.Color == JackColor.universal)
        {
            return JackColor.universal;
        }
        if (OutputJack && !InputJack)
        {
            return OutputJack.colorConfig.Color;
        }
        if (InputJack && !OutputJack)
        {
            return InputJack.colorConfig.Color;
        }
        return JackColor.universal;
    }
    
    #region Dragging and Dropping
    /// <summary>
    /// Left empty, but implementing IDragHandler is what lets Unity's event system treat this
    /// object as the drag target and deliver OnEndDrag.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        
    }

    public virtual void OnEndDrag(PointerEventData eventData)
    {
        if (!IsFullyWired())
        {
            ModularScreen.instance.wiringController.CancelCurrentWiringOperation();
        }
    }
    #endregion

    /// <summary>
    /// Length is the jack distance divided by 8, and flashSpeed is its reciprocal. For example, a
    /// distance of 16 gives length 2 and flashSpeed 0.5, so longer wires flash slower. The method
    /// does nothing unless both jacks and their physical representations exist.
    /// </summary>
    public void CalculateLength()
    {
        if(!InputJack || !InputJack.RepresentationConfig.PhysicalRepresentation() || !OutputJack || !OutputJack.RepresentationConfig.PhysicalRepresentation())
        {
            return;
        }
        var wireLength = Vector3.Distance(InputJack.RepresentationConfig.PhysicalRepresentation().transform.position,
            OutputJack.RepresentationConfig.PhysicalRepresentation().transform.position) / 8;
        if (this.RepresentationConfig.PhysicalRepresentation() is IHasAnimator physicalRepresentation)
        {
            physicalRepresentation.Animator.SetFloat("flashSpeed", 1/wireLength);
        }
    }

    /// <summary>
    /// Detaches the wire from each plugged jack's plugging config, then destroys its
    /// representations. The jack fields themselves are not cleared here.
    /// </summary>
    public void Unplug(bool playSounds = false)
    {
        if (OutputJack)
        {
            OutputJack.pluggingConfig.RemoveWire(playSounds);
        }

        if (InputJack)
        {
            InputJack.pluggingConfig.RemoveWire(playSounds);
        }

        RepresentationConfig.DestroyRepresentations();
    }

    public override void OnDestroy()
    {
        // The wire is unplugged before it leaves the wiring list and before base teardown runs.
        Unplug();
        if (wiringConfig.wires.Contains(this))
        {
            wiringConfig.wires.Remove(this);
        }
        base.OnDestroy();
    }
}
