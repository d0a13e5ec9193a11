/*
 * Points the canvas at the chosen right screen half's camera once, in Start.
 */
using UnityEngine;

public class CanvasCameraRegistratorRightScreen : MonoBehaviour
{
    public Canvas canvas;
    public ScreenModeRight screen;

    public void Start()
    {
        canvas.worldCamera = BasicManager<ScreenManager>.instance.GetScreen(screen).screenCamera;
    }

}
