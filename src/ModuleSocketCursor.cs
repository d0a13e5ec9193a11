/*
 * Cursor for a socket module that paints its sprite in the hover color and refreshes its
 * visibility whenever the socket's selection changes.
 */
using UnityEngine;

public class ModuleSocketCursor : RepresentationCursor
{
    public Color colorHover;
    public Color colorInAction;
    public bool alwaysOn;

    public SocketModule Socket => this.RepresentedObject as SocketModule;

    protected override void RefreshColor()
    {
        // The color does not depend on any state; colorHover is applied on every refresh.
        this._spriteRenderer.color = this.colorHover;
    }

    public override void Start()
    {
        base.Start();
        
        // Without a socket or config no listener is added, and OnDestroy checks both before
        // removing.
        if (this.Socket == null || this.Socket.RepresentationConfig == null)
        {
            return;
        }
        
        Socket.RepresentationConfig.SelectionChanged.AddListener(RefreshVisibility);
    }

    public override void OnDestroy()
    {
        // Removes the listener before the base teardown, under the same checks Start used before
        // adding it.
        if (this.Socket != null && this.Socket.RepresentationConfig != null)
        {
            Socket.RepresentationConfig.SelectionChanged.RemoveListener(RefreshVisibility);
        }
        
        base.OnDestroy();
    }
}
