/*
 * Each physics step, rotates the object to match the battle screen camera's orientation; if any
 * link to that camera is missing, the transform is left unchanged.
 */
using UnityEngine;

public class FaceCamera : MonoBehaviour
{
    /// <summary>
    /// Subclasses may override this to supply another camera.
    /// </summary>
    public virtual Camera Camera()
    {
        return BasicManager<ScreenManager>.instance?.battleScreen?.screenCamera;
    }

    public void FixedUpdate()
    {
        RefreshCameraPosition();
    }

    protected virtual void RefreshCameraPosition()
    {
        if (Camera() != null)
        {
            transform.LookAt(transform.position + Camera().transform.rotation * Vector3.forward
                    , Camera().transform.rotation * Vector3.up);
        }
    }
}
