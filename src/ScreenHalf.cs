/*
 * Switches one half of a split screen on and off as a unit. Enabling turns on its camera, any
 * CinemachineBrain on that camera, the physics raycaster and the canvas object; disabling turns
 * all of them off again. Each reference is optional and is skipped when unassigned.
 */
using Cinemachine;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

public class ScreenHalf : Basic
{
    #region Fields

    public Camera screenCamera;

    [FormerlySerializedAs("screenCanvas")] 
    public ScreenHalfCanvas screenHalfCanvas;

    public PhysicsRaycaster physicsRaycaster;

    #endregion

    #region LifeCycle
    
    protected override void OnEnable()
    {
        base.OnEnable();
        if (this.screenCamera)
        {
            this.screenCamera.enabled = true;
            // The CinemachineBrain is optional and is looked up on the camera each time rather
            // than cached.
            if (this.screenCamera.GetComponent<CinemachineBrain>())
            {
                this.screenCamera.GetComponent<CinemachineBrain>().enabled = true;
            }
        }
        if (this.physicsRaycaster)
        {
            this.physicsRaycaster.enabled = true;
        }
        
        if (this.screenHalfCanvas != null)
        {
            // this is necessary because if we activate the telegraph, which is attached to the PhysicsRaycaster, that gets disabled when the outer game object is...
            this.screenHalfCanvas.gameObject.SetActive(true);
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        if (this.screenCamera != null)
        {
            this.screenCamera.enabled = false;
            if (this.screenCamera.GetComponent<CinemachineBrain>())
            {
                this.screenCamera.GetComponent<CinemachineBrain>().enabled = false;
            }
        }
        if (this.physicsRaycaster != null)
        {
            this.physicsRaycaster.enabled = false;
        }
        // Deactivating the canvas object mirrors its activation in OnEnable, so the canvas follows
        // this component's enabled state.
        if (this.screenHalfCanvas != null)
        {
            this.screenHalfCanvas.gameObject.SetActive(false);
        }
    }

    #endregion
}
