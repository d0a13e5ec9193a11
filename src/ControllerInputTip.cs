/*
 * Displays an input action's icon as a controller hint that is visible only while the InputManager
 * reports navigation mode, and flashes it white each time the action is performed. Awake loads the
 * icon and sets the aspect ratio, and OnEnable and OnDisable pair the subscriptions to
 * NavigationModeChanged and to the action's Performed event.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
[RequireComponent(typeof(AspectRatioFitter))]
public class ControllerInputTip : MonoBehaviour
{
    [SerializeField]
    private InputActionButton _inputAction;

    private Image _image;
    private AspectRatioFitter _aspectRatioFitter;
    private Tween _colorTween;
    private Color _defaultImageColor;

    /// <summary>
    /// Without a configured action and icon the component disables itself here, which keeps
    /// OnEnable from running and subscribing.
    /// </summary>
    private void Awake ()
    {
        _image = GetComponent<Image>();
        _aspectRatioFitter = GetComponent<AspectRatioFitter>();

        _defaultImageColor = _image.color;

        if (_inputAction != null && _inputAction.Icon != null)
        {
            _image.sprite = _inputAction.Icon;

            Rect iconRect = _inputAction.Icon.rect;
            // Ratio is width over height, e.g. a 64×32 sprite gives 2, so the fitter keeps the
            // icon undistorted.
            _aspectRatioFitter.aspectRatio = iconRect.width / iconRect.height;
        }
        else
        {
            enabled = false;
        }
    }

    private void OnEnable()
    {
        // Applies the current mode immediately so the image is correct before the first change
        // event arrives.
        if (BasicManager<InputManager>.IsInstanceValid)
        {
            OnNavigationModeChanged();
        }

        if (BasicManager<InputManager>.IsInstanceValid)
        {
            BasicManager<InputManager>.instance.NavigationModeChanged += OnNavigationModeChanged;
        }

        _inputAction.Performed += OnInputActionPerformed;
    }

    private void OnDisable()
    {
        _inputAction.Performed -= OnInputActionPerformed;

        if (BasicManager<InputManager>.IsInstanceValid)
        {
            BasicManager<InputManager>.instance.NavigationModeChanged -= OnNavigationModeChanged;
        }
    }

    private void OnNavigationModeChanged()
    {
        _image.enabled = BasicManager<InputManager>.instance.IsUsingNavigation;
    }

    /// <summary>
    /// Kills any running tween first so repeated presses restart the fade rather than leaving two
    /// tweens driving the color; then snaps to white and fades back to the color captured in Awake
    /// over 0.5 seconds.
    /// </summary>
    private void OnInputActionPerformed(InputActionButton inputAction)
    {
        _colorTween?.Kill();

        if(_image)
        {
            _image.color = Color.white;
            this._colorTween = _image.DOColor(this._defaultImageColor, 0.5f);
        }
    }
}
