/*
 * Selectables register with a global runtime set and an optional group while enabled. The set
 * refreshes ScreenBounds and IsInsideScreen every frame, and IsSelectable combines that flag with
 * active state and the group's flag. Directional navigation asks the group first and falls back to
 * the global set. IsSelected pushes the EventSystem selection and plays the hover sound.
 */
using UnityEngine;

/// <summary>
/// A class that represents any selectable game object, i.e. a game object that may be in or out of the player's focus.
/// </summary>
public abstract class Selectable : MonoBehaviour, ISelectable
{
    public delegate void SelectableEventHandler(bool isSelected);

    public delegate void SelectableInputEventHandler(GameInputController inputController);

    /// <summary>
    /// Handlers mark the move handled through the ref flag, and Navigate returns its final value.
    /// </summary>
    public delegate void SelectableNavigationEventHandler(GameInputController inputController, Vector2 direction, ref bool isConsumed);

    public event SelectableEventHandler SelectionChanged;

    public event SelectableInputEventHandler InputSubmit;

    public event SelectableInputEventHandler InputCancel;

    public event SelectableNavigationEventHandler InputNavigation;

    public const string hoverSoundCode = "hover";

    /// <summary>
    /// FirstOrDefaultWithHighestPriority uses a strict greater-than from zero, so a priority of 0
    /// is never picked.
    /// </summary>
    public const byte DefaultPriority = 122;

    [SerializeField]
    private SelectionRuntimeSet _runtimeSet;

    [SerializeField]
    private SelectableGroup _group;

    /// <summary>
    /// This is set only in Awake, when the component's sound config has an event coded "hover";
    /// otherwise selection stays silent.
    /// </summary>
    private FMODSoundConfig _soundConfig;

    private bool _isSelected;

    /// <summary>
    /// Bounds in world coordinates.
    /// </summary>
    public abstract Bounds Bounds { get; }

    public bool IsSelected
    {
        get => _isSelected;
        set
        {
            // Repeated assignments of the same value do nothing. Deselecting only raises
            // SelectionChanged and leaves the EventSystem selection untouched.
            if (_isSelected != value)
            {
                _isSelected = value;

                if (_isSelected)
                {
                    UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(GameObjectToSelect);

                    if (_soundConfig != null)
                    {
                        _soundConfig.Play(hoverSoundCode);
                    }
                }

                SelectionChanged?.Invoke(_isSelected);
            }
        }
    }

    public SelectableGroup Group
    {
        get => _group;

        set
        {
            // Reassigning moves the item from the old group to the new one; null detaches.
            if (_group != null)
            {
                _group.RemoveItem(this);
            }

            _group = value;

            if (_group != null)
            {
                _group.AddItem(this);
            }
        }
    }

    public virtual GameObject GameObjectToSelect => gameObject;

    /// <summary>
    /// IsInsideScreen is reset and recomputed every rendered frame by the runtime set.
    /// </summary>
    public virtual bool IsSelectable => IsInsideScreen && isActiveAndEnabled && (_group == null || _group.IsSelectable);

    /// <summary>
    /// Camera dependent screen space bounds.
    /// </summary>
    public Bounds ScreenBounds { get; set; }

    public bool IsInsideScreen { get; set; }

    [field: SerializeField, Range(0, 255)]
    public byte Priority { get; set; } = DefaultPriority;

    public virtual void Submit(GameInputController inputController)
    {
        InputSubmit?.Invoke(inputController);
    }

    public virtual void Cancel(GameInputController inputController)
    {
        InputCancel?.Invoke(inputController);
    }

    public virtual bool Navigate(GameInputController inputController, Vector2 direction)
    {
        bool isConsumed = false;
        InputNavigation?.Invoke(inputController, direction, ref isConsumed);

        return isConsumed;
    }

    public virtual bool TryGetSelectableInDirection(Vector2 direction, out Selectable selectable)
    {
        // The global set is used when there is no group, or when the group finds nothing and
        // allows leaving in that direction. A group that blocks the exit leaves selectable null.
        if (_group == null || (!_group.TryGetSelectableInDirection(this, direction, out selectable) && _group.CanExitInDirection(direction)))
        {
            // If cannot find selectable in group, try to find in global list
            _runtimeSet.TryGetSelectableComponentInDirection(this, direction, out selectable);
        }

        return selectable != null;
    }

    protected virtual void Awake()
    {
        if (GetComponent<IHasFMODSound>() is { } hasFmodSound)
        {
            if (hasFmodSound.SoundConfig.eventList.Exists(_ => _.code == hoverSoundCode))
            {
                _soundConfig = hasFmodSound.SoundConfig;
            }
        }
    }

    protected virtual void OnEnable()
    {
        // The item joins the global set before its group, and OnDisable removes it in reverse
        // order.
        _runtimeSet.AddItem(this);

        if (_group != null)
        {
            _group.AddItem(this);
        }
    }

    private void OnDisable()
    {
        if (_group != null)
        {
            _group.RemoveItem(this);
        }

        _runtimeSet.RemoveItem(this);
    }
}
