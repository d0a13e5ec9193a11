/*
 * Window that, on Start, moves onto the canvas of the screen half given by screenSide and resets
 * its transform to fit there.
 */
using UnityEngine;

public class UIWindow : UIElement
{
    public ScreenSide screenSide;

    public override void Start()
    {
        base.Start();
        ScreenHalf screenHalf = BasicManager<ScreenManager>.instance.GetScreen(screenSide);
        // Zero offsets put each edge of the rect on its anchors, so with stretched anchors the
        // window fills the screen half.
        transform.SetParent(screenHalf.screenHalfCanvas.transform);
        transform.localPosition = Vector3.zero;
        (transform as RectTransform).offsetMin = new Vector2(0f, 0f);
        (transform as RectTransform).offsetMax = new Vector2(0f, 0f);
        transform.localRotation = Quaternion.Euler(Vector3.zero);
        transform.localScale = Vector3.one;
    }
}
