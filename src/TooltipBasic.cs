using UnityEngine;

/// <summary>
/// Tooltip that shows once its countdown has run for the delay (real time, whatever the game speed)
/// while the subclass allows counting down; ending the countdown hides it again and a hard show
/// skips the wait.
/// </summary>
public abstract class TooltipBasic : UIElement
{
    public TooltipSpecificity specificity;
    [SerializeField] private float _delay = 0.5f;
    private float _timer;
    private bool _isCountingDown;
    private bool _isHardShown;

    /// <summary>
    /// A skipped timer counts as run out, so the tooltip stays shown after the one check.
    /// </summary>
    public override bool IsVisible()
    {
        if (!_isHardShown)
        {
            if (!ShouldCountDown())
            {
                return false;
            }
            if (IgnoreTimer())
            {
                _timer = _delay;
            }
        }
        return base.IsVisible() && (_isHardShown || _timer >= _delay);
    }

    public virtual bool IgnoreTimer()
    {
        return false;
    }

    protected abstract bool ShouldCountDown();

    public override void Awake()
    {
        base.Awake();
        if (specificity == null)
        {
            specificity = GetComponent<TooltipSpecificity>();
        }
    }

    public override void Start()
    {
        base.Start();
        CheckForTimerStartEnd();
    }

    protected void Update()
    {
        if (_isCountingDown && _timer < _delay)
        {
            _timer += Time.unscaledDeltaTime;
            if (_timer >= _delay)
            {
                RefreshVisibility();
            }
        }
    }

    /// <summary>
    /// Starts the countdown when it may run; when it may not, it ends with the timer and the hard
    /// show cleared and the tooltip hidden.
    /// </summary>
    public void CheckForTimerStartEnd()
    {
        _isCountingDown = ShouldCountDown();
        if (!_isCountingDown)
        {
            _timer = 0f;
            _isHardShown = false;
            RefreshVisibility();
        }
    }

    public void ResetTimer()
    {
        _timer = 0f;
        _isHardShown = false;
        RefreshVisibility();
    }

    public void HardShow()
    {
        _isHardShown = true;
        RefreshVisibility();
    }
}
