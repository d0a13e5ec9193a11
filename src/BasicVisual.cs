/*
 * Base visual that tracks pointer hover and routes a submit from a Selectable on the same object
 * to Click. Start runs RefreshVisibility, which asks IsVisible and then calls Show or Hide, so
 * subclasses override those to control appearance. The submit handler is attached in OnEnable and
 * detached in OnDisable, so a disabled visual gets no submits.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class BasicVisual : Basic,
	IPointerEnterHandler,
	IPointerExitHandler
{
    [SerializeField] protected bool _isMouseOver = false;
    /// <summary>
    /// Raises hoverChanged only on an actual change, so repeated enter or exit events for the same
    /// state notify nobody.
    /// </summary>
    public bool IsMouseOver { get => _isMouseOver; set { if (value != _isMouseOver) { _isMouseOver = value; hoverChanged?.Invoke(); } } }

    public event System.Action hoverChanged;

    Selectable _selectable;


	#region Interfaces

	public virtual void OnPointerEnter(PointerEventData eventData)
    {
        IsMouseOver = true;
    }

    public virtual void OnPointerExit(PointerEventData eventData)
    {
        IsMouseOver = false;
    }

    public virtual bool IsVisible()
    {
        return true;
    }

    public virtual void Hide() { }

    public virtual void Show() { }

    #endregion

    #region LifeCycleMethods

    protected override void OnEnable()
    {
        base.OnEnable();

        // Looked up again on every enable, so the handler follows whichever Selectable is on the
        // object at that moment.
        _selectable = GetComponent<Selectable>();
        if (_selectable != null)
        {
            _selectable.InputSubmit += OnInputSubmit;
        }
    }

    public override void Start()
    {
        base.Start();

        RefreshVisibility();
    }

    protected override void OnDisable()
    {
        if (_selectable != null)
        {
            _selectable.InputSubmit -= OnInputSubmit;
        }

        base.OnDisable();
    }

    #endregion

    #region FunctionalMethods

    public virtual void Click() { }

    public virtual void RefreshVisibility()
    {
        if (IsVisible())
        {
            Show();
        }
        else
        {
            Hide();
        }
    }

    #endregion

    #region Implementations

    void OnInputSubmit(GameInputController inputController)
    {
        Click();
    }

    #endregion
}
