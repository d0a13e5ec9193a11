/*
 * Input help screen that shows either controller or keyboard bindings. Except on Steam Deck it
 * also shows a feedback panel, whose button asks CodecksManager to capture data and open the
 * feedback form.
 */
using UnityEngine;

public class InputScreen : MonoBehaviour
{
	[Header("Control Bindings")]
	[SerializeField]
	private GameObject _controllerBindingsUi;

	[SerializeField]
	private GameObject _keyboardBindingsUi;

	[Header("Feedback")]
	[SerializeField]
	private GameObject _feedbackPanel;

	[SerializeField]
	private UIButton _feedbackButton;

	private bool ShowControllerBindings
	{
		get
		{
			// Steam Deck always shows controller bindings; elsewhere the choice follows whether
			// the InputManager reports navigation input.
			if (PlatformManager.ActivePlatform != PlatformManager.Platform.SteamDeck)
			{
				return BasicManager<InputManager>.instance.IsUsingNavigation;
			}
			return true;
		}
	}

	private void Start()
	{
		_feedbackPanel.SetActive(PlatformManager.ActivePlatform != PlatformManager.Platform.SteamDeck);
		_feedbackButton.button.onClick.AddListener(OnFeedbackButtonClicked);
		// Applied once before subscribing, so the panels match the current mode as soon as the
		// screen opens.
		OnNavigationModeChanged();
		BasicManager<InputManager>.instance.NavigationModeChanged += OnNavigationModeChanged;
	}

	private void OnDestroy()
	{
		if (BasicManager<InputManager>.IsInstanceValid)
		{
			BasicManager<InputManager>.instance.NavigationModeChanged -= OnNavigationModeChanged;
		}
		_feedbackButton.button.onClick.RemoveListener(OnFeedbackButtonClicked);
	}

	private void OnNavigationModeChanged()
	{
		_controllerBindingsUi.SetActive(ShowControllerBindings);
		_keyboardBindingsUi.SetActive(!ShowControllerBindings);
	}

	private void OnFeedbackButtonClicked()
	{
		BasicManager<CodecksManager>.instance.CaptureDataAndShowFeedbackForm();
	}
}
