/*
 * Base for per-socket add-ons bound to a socket view; exposes the socket and its rack, and is
 * visible by default.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class SocketModuleRepresentationPhysicalSpecificity : MonoBehaviour
{
    public SocketModuleRepresentationPhysical socketModuleRepresentationPhysical;

    public SocketModule Socket => this.socketModuleRepresentationPhysical.Socket;
    public ModuleRack Rack => this.Socket.Rack;

    public virtual bool IsVisible()
    {
        return true;
    }
    
}
