/// <summary>
/// Shows the localized description of the current progression cycle. It refreshes on each cycle
/// change and unsubscribes on destroy if the progression manager is still valid.
/// </summary>
public class SelectionScreenDisplayCycleDescription : LocalizedDisplay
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
			// For cycle ID 3, the set ID is cycle3-description.
			return "cycle" + BasicManager<ProgressionManager>.instance.CurrentCycle.ID + "-description";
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
