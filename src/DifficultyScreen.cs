/*
 * Drives the difficulty screen's two buttons: start launches a new run with the two selected
 * characters, and back returns to character selection. Starting a run disables this component,
 * which removes the button listeners, and sets a flag that keeps the start button
 * non-interactable. The run-started listener is added in Start rather than OnEnable, so it still
 * fires while the component is disabled; it re-enables the screen and clears the flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class DifficultyScreen : MonoBehaviour
{
	[SerializeField]
	private Button _startButton;

	[SerializeField]
	private Button _backButton;

	private bool _isStartingRun;

	private void OnEnable()
	{
		_startButton.onClick.AddListener(OnStartButtonClick);
		_backButton.onClick.AddListener(OnBackButtonClick);
		if (BasicManager<DifficultyManager>.IsInstanceValid)
		{
			BasicManager<DifficultyManager>.instance.DifficultyChanged += RefreshStartButtonInteractivity;
		}
	}

	public void Start()
	{
		BasicManager<RunManager>.instance.runStarted.AddListener(OnRunStarted);
		_isStartingRun = false;
		RefreshStartButtonInteractivity();
	}

	private void OnRunStarted()
	{
		base.enabled = true;
		_isStartingRun = false;
		RefreshStartButtonInteractivity();
	}

	private void OnStartButtonClick()
	{
		// Disabling runs OnDisable first, so further clicks on either button do nothing until the
		// run has started.
		base.enabled = false;
		_isStartingRun = true;
		RefreshStartButtonInteractivity();
		if ((bool)BasicManager<ProgressionManager>.instance.CurrentCycle)
		{
			BasicManager<ProgressionManager>.instance.CurrentCycle.RunsStarted++;
		}
		BasicManager<RunManager>.instance.StartCoroutine(BasicManager<RunManager>.instance.GenerateAndStartNewRun(BasicManager<PlayerCharacterSelectionManager>.instance.SelectedCharacter1, BasicManager<PlayerCharacterSelectionManager>.instance.SelectedCharacter2));
	}

	private void RefreshStartButtonInteractivity()
	{
		// Called from Start, OnRunStarted, the start click and, while enabled, on each difficulty
		// change.
		_startButton.interactable = !_isStartingRun && BasicManager<DifficultyManager>.instance.IsCurrentDifficultyAvailableInScope;
	}

	private void OnBackButtonClick()
	{
		BasicManager<PlayerCharacterSelectionManager>.instance.StartSelection();
	}

	private void OnDisable()
	{
		_startButton.onClick.RemoveListener(OnStartButtonClick);
		_backButton.onClick.RemoveListener(OnBackButtonClick);
		BasicManager<DifficultyManager>.instance.DifficultyChanged -= RefreshStartButtonInteractivity;
	}
}
