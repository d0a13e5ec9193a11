/*
 * Uses the same mirrored look-at against the modular screen camera, run in LateUpdate.
 */
using UnityEngine;

public class FaceModuleScreenCamera : MonoBehaviour
{
    void LateUpdate()
    {
        if (BasicManager<ScreenManager>.instance?.modularScreen?.screenCamera)
        {
            transform.LookAt(2 * transform.position 
                - ModularScreen.instance.screenCamera.transform.position);
        }
    }
}
