/// <summary>
/// Shows the localized title of the current progression cycle. It refreshes on each cycle change
/// and unsubscribes on destroy if the progression manager is still valid.
/// </summary>
public class SelectionScreenDisplayCycleTitle : LocalizedDisplay
{
	public override void Start()
	{
		base.Start();
		BasicManager<ProgressionManager>.instance.CycleChanged += RefreshDisplayText;
	}

	public override string LocalizedStringSetID()
	{
		if ((bool)BasicManager<ProgressionManager>.instance.CurrentCycle)
		{
			// For cycle ID 3, the set ID is cycle3-title.
			return "cycle" + BasicManager<ProgressionManager>.instance.CurrentCycle.ID + "-title";
		}
		return "";
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		if (BasicManager<ProgressionManager>.IsInstanceValid)
		{
			BasicManager<ProgressionManager>.instance.CycleChanged -= RefreshDisplayText;
		}
	}
}
