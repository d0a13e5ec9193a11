/// <summary>
/// Shows the current chapter's revive cost in a localized display, refreshing it on each level
/// change of the running run; Awake wires run start and end to subscribing and unsubscribing that
/// refresh.
/// </summary>
public class LocalizedDisplaySpecificityReviveCost : LocalizedDisplaySpecificity
{
	public void Awake()
	{
		BasicManager<RunManager>.instance.runStarted.AddListener(RegisterRunEvents);
		BasicManager<RunManager>.instance.runEnded.AddListener(UnregisterRunEvents);
	}

	protected void RegisterRunEvents()
	{
		// Unlike the heal-cost variant there is no guard here: a current run must exist whenever
		// runStarted or runEnded fires.
		BasicManager<RunManager>.instance.currentRun.worldManager.LevelChanged.AddListener(_localizedDisplay.RefreshDisplayText);
		_localizedDisplay.RefreshDisplayText();
	}

	public override string GrabLocalizedString()
	{
		if ((bool)BasicManager<WorldManager>.instance.CurrentChapter)
		{
			return BasicManager<WorldManager>.instance.CurrentChapter.ReviveCost().ToString();
		}
		return "0";
	}

	protected void UnregisterRunEvents()
	{
		BasicManager<RunManager>.instance.currentRun.worldManager.LevelChanged.RemoveListener(_localizedDisplay.RefreshDisplayText);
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
