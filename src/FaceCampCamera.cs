/*
 * Each physics step, points forward along the camp camera-to-object line: with the object at the
 * origin and the camera at (0,0,-10), the target is (0,0,10).
 */
using UnityEngine;

public class FaceCampCamera : MonoBehaviour
{
    void FixedUpdate()
    {
        if (BasicManager<ScreenManager>.instance?.campScreen?.screenCamera)
        {
            transform.LookAt(2 * transform.position 
                - BasicManager<ScreenManager>.instance.campScreen.screenCamera.transform.position);
        }
    }
}
