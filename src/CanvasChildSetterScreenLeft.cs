/*
 * In Start, moves this object under the chosen left screen half's canvas and resets its local
 * transform. A zero sizeDelta makes a stretch-anchored rect fill that canvas.
 */
using UnityEngine;

public class CanvasChildSetterScreenLeft : MonoBehaviour
{
    public ScreenModeLeft screen;

    public void Start()
    {
        transform.SetParent(BasicManager<ScreenManager>.instance.GetScreen(screen).screenHalfCanvas.transform);
        transform.localScale = Vector3.one;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.Euler(Vector3.zero);
        GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0);
    }
}
