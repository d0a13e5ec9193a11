/*
 * Turns raw UI and game input actions into calls on whichever of five input-state objects is
 * active, then raises PlayerInteraction after each handled action. Mouse is the idle state, and
 * every other state counts as navigation, which is gamepad or keyboard driven. Any pointer
 * movement or click drops back to Mouse, and a navigate input from Mouse switches to Navigation.
 * The states read and change selection only through the Selected and SelectedJack setters, which
 * keep SelectionManager in step. When SelectionRuntimeSet reports a change, the controller repairs
 * the selection so it never rests on an object that can no longer be selected.
 */
using System;
using TankDirector.Runtime.SelectionManagement;
using UnityEngine;
using UnityEngine.Events;

public class GameInputController : MonoBehaviour
{
	public enum State
    {
		Mouse,
		Navigation,
        Module,
        Wiring,
        Repositioning
    }

	[Header("UI Actions")]
	[SerializeField] private InputActionVector2 _navigateInputAction;
	[SerializeField] private InputActionButton _submitInputAction;
	[SerializeField] private InputActionButton _cancelInputAction;
	[SerializeField] private InputActionVector2 _pointInputAction;
	[SerializeField] private InputActionButton _clickInputAction;
	[SerializeField] private InputActionButton _rightClickInputAction;

	[Header("Global Actions")]
	[SerializeField] private InputActionButton _toggleSettingsAction;

	[Header("Game Actions")]
	[SerializeField] private InputActionButton _selectPreviousInputAction;
	[SerializeField] private InputActionButton _selectNextInputAction;
	[SerializeField] private InputActionButton _fireLeftInputAction;
	[SerializeField] private InputActionButton _fireRightInputAction;
	[SerializeField] private InputActionButton _contextualInputAction;

	/// <summary>
	/// True in the Navigation, Module, Wiring and Repositioning states alike, not just Navigation.
	/// </summary>
	private bool IsUsingNavigation => _activeState != _mouseState;

	/// <summary>
	/// Derived on each read from Selected; null when nothing is selected or the selected object has
	/// no ModulePhysicalRepresentation component.
	/// </summary>
	public Module SelectedModule
	{
		get
		{
			Module module = null;
			if (Selected != null && Selected.TryGetComponent(out ModulePhysicalRepresentation physicalRepresentation))
			{
				module = physicalRepresentation.Module;
			}
			return module;
		}
	}
	
	/// <summary>
	/// Assigning the current value does nothing; otherwise the old jack is deselected before the
	/// new one is selected, and assigning null deselects the current jack.
	/// </summary>
	public Jack SelectedJack
	{
		get => _selectedJack;
		set
		{
			if (_selectedJack != value)
			{
				SelectionManager.DeselectObject(_selectedJack);
				_selectedJack = value;
				SelectionManager.SelectObject(_selectedJack);
			}
		}
	}	

	/// <summary>
	/// Same deselect-then-select rule as SelectedJack; every selection change in the states goes
	/// through here.
	/// </summary>
	public Selectable Selected
	{
		get => _selected;
		set
		{
			if (_selected != value)
			{
				SelectionManager.DeselectObject(_selected);
				_selected = value;
				SelectionManager.SelectObject(_selected);
			}
		}
	}

	/// <summary>
	/// Non-null only when the selected object carries a SocketModuleRepresentationPhysical.
	/// </summary>
	public SocketModule SelectedSocket
	{
		get
		{
			SocketModule socketModule = null;
			if (Selected != null && Selected.TryGetComponent(out SocketModuleRepresentationPhysical socketModuleRepresentationPhysical))
			{
				socketModule = socketModuleRepresentationPhysical.Socket;
			}
			return socketModule;
		}
	}

	public ModularScreen Screen => ModularScreen.instance;
	[field: SerializeField]
	public SelectionRuntimeSet SelectionRuntimeSet { 
		get;
		private set; 
	}

	public bool IsRepositioning => _activeState == _repositioningState;

	/// <summary>
	/// Cached once per frame in Update from the current EventSystem; OnClick uses it to tell clicks
	/// on UI from clicks in the world.
	/// </summary>
	public bool IsPointerOverGameObject { 
		get; 
		private set;
	}

	/// <summary>
	/// While true, OnNavigate ignores all navigation input; within this code only OnSubmit clears
	/// it.
	/// </summary>
	public bool IsNavigationLocked;

	/// <summary>
	/// One instance per state, created once and reused on every switch.
	/// </summary>
	private GameInputStateMouse _mouseState = new GameInputStateMouse();
	private GameInputStateNavigation _navigationState = new GameInputStateNavigation();
	private GameInputStateModule _moduleState = new GameInputStateModule();
	private GameInputStateWiring _wiringState = new GameInputStateWiring();
	private GameInputStateRepositioning _repositioningState = new GameInputStateRepositioning();

	/// <summary>
	/// Set by Awake before any input handler runs, and the handlers call it without a null check.
	/// </summary>
	private IGameInputState _activeState;

	/// <summary>
	/// Held until the next SelectionRuntimeSet update, which applies it once it is selectable and
	/// then clears it.
	/// </summary>
	private Selectable _forcedSelection;

	private Jack _selectedJack;
	private Selectable _selected;

    public UnityEvent PlayerInteraction = new UnityEvent();

    #region State Methods
    private IGameInputState GetInputState(State state)
	{
		switch (state)
		{
			case State.Mouse:
				return _mouseState;

			case State.Navigation:
				return _navigationState;

			case State.Module:
				return _moduleState;

			case State.Wiring:
				return _wiringState;

			case State.Repositioning:
				return _repositioningState;

			default:
				throw new ArgumentOutOfRangeException(nameof(state));
		}
	}

	/// <summary>
	/// The previous state's SuspendState is not called here, so callers that need cleanup call it
	/// first. _activeState is assigned before EnterState because EnterState may itself call
	/// ChangeState (the Module state does when the module has no jacks), and that nested change
	/// must be the one that sticks.
	/// </summary>
	public void ChangeState(State state)
	{
		var inputState = GetInputState(state);
		_activeState = inputState;
		_activeState.EnterState(this);
	}

	/// <summary>
	/// Ignored unless InputManager reports navigation, so pointer users never get a pending forced
	/// selection.
	/// </summary>
	public void ForceSelection(Selectable forcedSelection)
	{
		if (InputManager.instance.IsUsingNavigation)
		{
			_forcedSelection = forcedSelection;
        }
    }

    public void ResortToDefaultSelection() => Selected = SelectionRuntimeSet.FirstOrDefaultWithHighestPriority();
    #endregion

    /// <summary>
    /// Starting in Mouse means no selection is made until the player navigates.
    /// </summary>
    private void Awake()
    {
        ChangeState(State.Mouse);
	}

	/// <summary>
	/// Left and right click share OnClick. Every subscription here is mirrored in OnDisable.
	/// </summary>
	private void OnEnable()
	{
		_navigateInputAction.Performed += OnNavigate;
		_submitInputAction.Performed += OnSubmit;
		_cancelInputAction.Performed += OnCancel;
		_pointInputAction.Performed += OnPoint;
		_clickInputAction.Performed += OnClick;
		_rightClickInputAction.Performed += OnClick;
		_toggleSettingsAction.Performed += OnToggleSettings;

		_selectPreviousInputAction.Performed += OnSelectPrevious;
		_selectNextInputAction.Performed += OnSelectNext;
		_fireLeftInputAction.Performed += OnFireLeft;
		_fireRightInputAction.Performed += OnFireRight;
		_contextualInputAction.Performed += OnContextual;

		SelectionRuntimeSet.Updated += OnSelectionSetUpdated;
	}

	private void Update()
	{
		IsPointerOverGameObject = UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject();
    }

	private void OnDisable()
	{
		// Leaves the active state and returns to Mouse before unsubscribing, so no selection or
		// operation is left behind while disabled.
		SuspendGamepadInput();

		SelectionRuntimeSet.Updated -= OnSelectionSetUpdated;

		_navigateInputAction.Performed -= OnNavigate;
		_submitInputAction.Performed -= OnSubmit;
		_cancelInputAction.Performed -= OnCancel;
		_pointInputAction.Performed -= OnPoint;
		_clickInputAction.Performed -= OnClick;
		_rightClickInputAction.Performed -= OnClick;
		_toggleSettingsAction.Performed -= OnToggleSettings;
		
		_selectPreviousInputAction.Performed -= OnSelectPrevious;
		_selectNextInputAction.Performed -= OnSelectNext;
		_fireLeftInputAction.Performed -= OnFireLeft;
		_fireRightInputAction.Performed -= OnFireRight;
		_contextualInputAction.Performed -= OnContextual;
	}

	#region Event Methods
	/// <summary>
	/// Only changed values count, so a held direction moves once. The first navigate input from
	/// Mouse just enters Navigation, whose EnterState picks a default selection, rather than also
	/// moving it.
	/// </summary>
	private void OnNavigate(InputActionVector2 inputAction, Vector2 navigationDirection, bool valueChanged)
	{
		if (valueChanged && !IsNavigationLocked)
		{
			if (IsUsingNavigation)
			{
				_activeState.Navigate(this, navigationDirection);
			}
			else
			{
				ChangeState(State.Navigation);
            }
			PlayerInteraction?.Invoke();
		} 
	}

	private void OnSubmit(InputActionButton inputAction)
	{
		IsNavigationLocked = false;
		_activeState.Submit(this);
        PlayerInteraction?.Invoke();
    }

	private void OnCancel(InputActionButton inputAction)
	{
		_activeState.Cancel(this);
        PlayerInteraction?.Invoke();
    }
	
	private void OnPoint(InputActionVector2 inputAction, Vector2 value, bool valueChanged)
	{
		// Any pointer motion hands control back to the mouse.
		if (valueChanged)
		{
			SuspendGamepadInput();
            PlayerInteraction?.Invoke();
        }
	}

	private void OnClick(InputActionButton inputAction)
	{
		// A click off the UI cancels a wiring operation in progress; if there is none, it
		// refocuses on a player character when an enemy or natural disaster has focus. Either way
		// input returns to Mouse.
		if(!IsPointerOverGameObject && Screen.wiringController.CurrentWiringOperation != null)
		{
			Screen.wiringController.CancelCurrentWiringOperation();
		} else if(!IsPointerOverGameObject && (Screen.focusConfig.Focusing is NaturalDisaster || Screen.focusConfig.Focusing is Enemy))
        {
            Screen.focusConfig.FocusActiveOrNextPlayerCharacter();
        }	
		SuspendGamepadInput();
        PlayerInteraction?.Invoke();
    }

	private void OnToggleSettings(InputActionButton inputAction)
	{
		// Resetting exits Module, Wiring or Repositioning back to plain Navigation while keeping
		// the current selection.
		if (IsUsingNavigation)
		{
			ResetNavigationInput();
        }
        PlayerInteraction?.Invoke();
    }
	
	private void OnSelectNext(InputActionButton input) {
        _activeState.SelectNext(this);
        PlayerInteraction?.Invoke();
    }

	private void OnSelectPrevious(InputActionButton input)
	{
		_activeState.SelectPrevious(this);
        PlayerInteraction?.Invoke();
    }

	private void OnFireLeft(InputActionButton inputAction)
	{
		_activeState.FireLeft(this);
        PlayerInteraction?.Invoke();
    }

	private void OnFireRight(InputActionButton inputAction)
	{
		_activeState.FireRight(this);
        PlayerInteraction?.Invoke();
    }

	private void OnContextual(InputActionButton inputAction)
	{
		_activeState.Contextual(this);
        PlayerInteraction?.Invoke();
    }
    #endregion

    private void OnSelectionSetUpdated()
	{
        // Does nothing in Mouse, so a forced selection stays pending. The checks go in priority
        // order: a pending forced selection, then a selection that is no longer selectable and is
        // replaced by the closest one, then an empty selection that gets a default.
        if (IsUsingNavigation)
		{
			// If we have a selection to force, force that onto us.
			if (_forcedSelection != null && _forcedSelection.IsSelectable)
			{
				Selected = _forcedSelection;
				_forcedSelection = null;
				ResetNavigationInput();
			} 
			else if (Selected != null && !Selected.IsSelectable)
			{
				Selected = SelectionRuntimeSet.GetClosestOrDefault(Selected);
				ResetNavigationInput();
			} 
			// Otherwise, if we have no selection, reset navigation to pick a default one
			else if(Selected == null)
			{
				ResetNavigationInput();
            }
		}
	}

	private void ResetNavigationInput()
	{
		// The Navigation, Module and Repositioning SuspendState methods all clear Selected, so it
		// is saved and restored. Navigation's EnterState then keeps it because it is non-null.
		var lastSelectable = Selected;
		_activeState?.SuspendState(this);
		Selected = lastSelectable;
		ChangeState(State.Navigation);
	}

	private void SuspendGamepadInput()
	{
		// The active state is suspended before switching, so its selection and any reposition
		// operation are cleared.
		_activeState?.SuspendState(this);
		ChangeState(State.Mouse);
	}
}
