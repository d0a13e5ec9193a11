/*
 * On enable, shows the screen capture held by CodecksManager and matches the fitter's aspect ratio
 * to it. With no capture, the ratio keeps its previous value.
 */
using UnityEngine;
using UnityEngine.UI;

public class FeedbackScreenRight : MonoBehaviour
{
    [SerializeField] private AspectRatioFitter _aspectRatioFitter;
    [SerializeField] private RawImage _screenCaptureImage;
    
    private void OnEnable()
    {
        var screenCapture = CodecksManager.instance.ScreenCapture;
        _screenCaptureImage.texture = screenCapture;
        if (screenCapture != null)
        {
            _aspectRatioFitter.aspectRatio = (float)screenCapture.width / screenCapture.height;
        }
    }
}
