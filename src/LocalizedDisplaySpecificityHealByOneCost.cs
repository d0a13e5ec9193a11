/// <summary>
/// Shows the current chapter's heal-by-one cost in a localized display. Awake hooks run start and
/// end on RunManager. Each run start subscribes a text refresh to that run's world LevelChanged
/// event and refreshes immediately, and each run end removes it. OnDestroy removes only the two run
/// listeners.
/// </summary>
public class LocalizedDisplaySpecificityHealByOneCost : LocalizedDisplaySpecificity
{
	public void Awake()
	{
		BasicManager<RunManager>.instance.runStarted.AddListener(RegisterRunEvents);
		BasicManager<RunManager>.instance.runEnded.AddListener(UnregisterRunEvents);
	}

	protected void RegisterRunEvents()
	{
		// Without a valid RunManager or a current run, only the immediate refresh happens.
		if (BasicManager<RunManager>.IsInstanceValid && BasicManager<RunManager>.instance.currentRun != null)
		{
			BasicManager<RunManager>.instance.currentRun.worldManager.LevelChanged.AddListener(_localizedDisplay.RefreshDisplayText);
		}
		_localizedDisplay.RefreshDisplayText();
	}

	public override string GrabLocalizedString()
	{
		// With no current chapter the cost reads "0".
		if ((bool)BasicManager<WorldManager>.instance.CurrentChapter)
		{
			return BasicManager<WorldManager>.instance.CurrentChapter.HealByOneCost().ToString();
		}
		return "0";
	}

	protected void UnregisterRunEvents()
	{
		if (BasicManager<RunManager>.IsInstanceValid && BasicManager<RunManager>.instance.currentRun != null)
		{
			BasicManager<RunManager>.instance.currentRun.worldManager.LevelChanged.RemoveListener(_localizedDisplay.RefreshDisplayText);
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		if (BasicManager<RunManager>.IsInstanceValid)
		{
			BasicManager<RunManager>.instance.runStarted.RemoveListener(RegisterRunEvents);
			BasicManager<RunManager>.instance.runEnded.RemoveListener(UnregisterRunEvents);
		}
	}
}
