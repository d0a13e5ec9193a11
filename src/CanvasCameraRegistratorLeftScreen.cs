/*
 * Points the canvas at the chosen left screen half's camera once, in Start.
 */
using UnityEngine;

public class CanvasCameraRegistratorLeftScreen : MonoBehaviour
{
    public Canvas canvas;
    public ScreenModeLeft screen;

    public void Start()
    {
        canvas.worldCamera = BasicManager<ScreenManager>.instance.GetScreen(screen).screenCamera;
    }
}
