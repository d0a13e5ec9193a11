/*
 * Physical view of a socket module that turns off its box and sphere colliders while a wiring
 * operation is in progress and turns them back on when none is. When the pointer enters an empty
 * socket during a reposition operation, and input is not in navigation mode, the operation is
 * aimed at this socket and tried at once. A change of screen focus clears the hover flag.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SocketModuleRepresentationPhysical : RepresentationPhysical, IPointerEnterHandler
{
    public bool demandsAlternativeTooltipPosition;
    public SocketModuleRepresentationPhysicalSpecificity specificity; 
    
    public SocketModule Socket => this.RepresentedObject as SocketModule;

    public override void Start()
    {
        base.Start();
        ModularScreen.instance.focusConfig.FocusChanged += OnModularScreenFocusChanged;
        
        ModularScreen.instance.wiringController.wiringOperationChanged.AddListener(RefreshCollider);
    }

    protected void RefreshCollider()
    {
        if (GetComponent<BoxCollider>())
        {
            // Example: starting a wiring operation fires wiringOperationChanged,
            // CurrentWiringOperation becomes non-null, and both colliders turn off, so pointer
            // raycasts stop hitting this socket.
            GetComponent<BoxCollider>().enabled = ModularScreen.instance.wiringController.CurrentWiringOperation == null;   
        }

        if (GetComponent<SphereCollider>())
        {
            GetComponent<SphereCollider>().enabled = ModularScreen.instance.wiringController.CurrentWiringOperation == null;   
        }

    }
    
    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        
        // All guards must hold. The manager and screen checks come first, so the later terms are
        // read only when those objects exist; an occupied socket is skipped.
        if (BasicManager<InputManager>.IsInstanceValid && !BasicManager<InputManager>.instance.IsUsingNavigation && ModularScreen.instance && ModularScreen.instance.repositionController.CurrentRepositionOperation != null && !this.Socket.Module)
        {
            ModularScreen.instance.repositionController.CurrentRepositionOperation.TargetSocket = Socket;
            ModularScreen.instance.repositionController.CurrentRepositionOperation.TryExecute();
        }
    }

    protected void OnModularScreenFocusChanged()
    {
        // Clears hover directly, without a pointer exit, so hover does not stay set after focus
        // moves away.
        this._isMouseOver = false;
    }
    
    public override void OnDestroy()
    {
        base.OnDestroy();
        // The screen may already be destroyed at teardown, in which case both removals are
        // skipped.
        if (ModularScreen.instance)
        {
            ModularScreen.instance.focusConfig.FocusChanged -= OnModularScreenFocusChanged;
            ModularScreen.instance.wiringController.wiringOperationChanged.RemoveListener(RefreshCollider);
        }
    }
}
