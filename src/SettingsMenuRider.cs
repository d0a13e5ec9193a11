/*
 * Colours one settings tab according to three states: active, hovered or selected, and idle. It
 * recomputes its state whenever the menu's active rider changes, the button's hover changes or the
 * UI selection changes, all routed through OnRiderChanged. Subscriptions are made in Start and
 * released in OnDestroy.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SettingsMenuRider : UIButtonSpecificity
{
    [SerializeField]
    private SettingsMenu _settingsMenu;

    [Header("Display")]
    [SerializeField]
    private TextMeshProUGUI _display;
    [SerializeField]
    private Image _optionalDisplayIcon;
    [SerializeField]
    private Color _displayDisabled;
    [SerializeField]
    private Color _displayDisabledHover;
    [SerializeField]
    private Color _displayEnabled;

    [Header("FacePlace")]
    [SerializeField]
    private Image _facePlace;
    [SerializeField]
    private Color _facePlateDisabled;
    [SerializeField]
    private Color _facePlateEnabled;

    /// <summary>
    /// Exposed so SettingsMenu can play this tab's click sound and hook its button.
    /// </summary>
    public UIButton UIButton => _uiButton;
    public Button Button => _uiButton.button;

    public override void Start()
    {
        base.Start();

        _settingsMenu.OnRiderChanged += OnRiderChanged;
        _uiButton.hoverChanged += OnRiderChanged;
        GetComponent<SelectableUI>().SelectionChanged += OnUISelectionChanged;
    }

    /// <summary>
    /// Being active takes priority over hover, so the active tab keeps its enabled colours even
    /// under the mouse. Hover or selection changes only the text and icon colour; the face plate
    /// stays in its disabled colour.
    /// </summary>
    private void OnRiderChanged()
    {
        if (_settingsMenu.CurrentlyActiveRider == this)
        {
            SetToGraphicsEnabled();
        }
        else if (_uiButton.IsMouseOver || GetComponent<SelectableUI>().IsSelected)
        {
            SetToGraphicsDisabledHover();
        }
        else
        {
            SetToGraphicsDisabled();
        }
    }

    /// <summary>
    /// The selection flag is ignored because OnRiderChanged reads IsSelected itself.
    /// </summary>
    private void OnUISelectionChanged(bool isSelected) => OnRiderChanged();

    /// <summary>
    /// Text and icon are optional and null-checked, while the face plate is required.
    /// </summary>
    private void SetToGraphicsDisabled()
    {
        if (_display != null)
        {
            _display.color = _displayDisabled;
        }

        if (_optionalDisplayIcon != null)
        {
            _optionalDisplayIcon.color = _displayDisabled;
        }
        
        _facePlace.color = _facePlateDisabled;
    }

    private void SetToGraphicsDisabledHover()
    {
        if (_display != null)
        {
            _display.color = _displayDisabledHover;
        }

        if (_optionalDisplayIcon != null)
        {
            _optionalDisplayIcon.color = _displayDisabledHover;
        }

        _facePlace.color = _facePlateDisabled;
    }

    private void SetToGraphicsEnabled()
    {
        if (_display != null)
        {
            _display.color = _displayEnabled;
        }

        if (_optionalDisplayIcon != null)
        {
            _optionalDisplayIcon.color = _displayEnabled;
        }

        _facePlace.color = _facePlateEnabled;
    }

    /// <summary>
    /// Must match the three subscriptions in Start, or a destroyed tab would still be called by the
    /// menu's event.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();

        _settingsMenu.OnRiderChanged -= OnRiderChanged;
        _uiButton.hoverChanged -= OnRiderChanged;
        GetComponent<SelectableUI>().SelectionChanged -= OnUISelectionChanged;
    }
}
