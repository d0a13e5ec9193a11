/// <summary>
/// Makes its button interactable only when character selection allows going on to the difficulty
/// screen, and on click tries to go there.
/// </summary>
public class SelectionScreenSelectionButtonSpecificity : UIButtonSpecificity
{
	public override bool IsInteractable()
	{
		return BasicManager<PlayerCharacterSelectionManager>.instance.CanContinueToDifficultyScreen;
	}

	public override void Start()
	{
		base.Start();
		// Interactivity is rechecked on selection changes and cycle changes, and OnDestroy removes
		// both subscriptions for each manager still valid.
		BasicManager<PlayerCharacterSelectionManager>.instance.SelectionChanged += _uiButton.RefreshInteractivity;
		BasicManager<ProgressionManager>.instance.CycleChanged += _uiButton.RefreshInteractivity;
	}

	public override void Click()
	{
		base.Click();
		BasicManager<PlayerCharacterSelectionManager>.instance.TryContinueToDifficultyScreen();
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		if (BasicManager<PlayerCharacterSelectionManager>.IsInstanceValid)
		{
			BasicManager<PlayerCharacterSelectionManager>.instance.SelectionChanged -= _uiButton.RefreshInteractivity;
		}
		if (BasicManager<ProgressionManager>.IsInstanceValid)
		{
			BasicManager<ProgressionManager>.instance.CycleChanged -= _uiButton.RefreshInteractivity;
		}
	}
}
