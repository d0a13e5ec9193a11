/// <summary>
/// Keys the linked display's description text to the current difficulty's list index and refreshes
/// that text whenever the difficulty changes.
/// </summary>
public class LocalizedDisplaySpecificityDifficultyDescription : LocalizedDisplaySpecificity
{
	/// <summary>
	/// With the current configuration third in the list, the ID is description-difficulty-2.
	/// </summary>
	public override string SpecificLocalizedStringID => "description-difficulty-" + BasicManager<DifficultyManager>.instance.DifficultyConfigurations.IndexOf(BasicManager<DifficultyManager>.instance.CurrentDifficultyConfiguration);

	public override void Start()
	{
		base.Start();
		BasicManager<DifficultyManager>.instance.DifficultyChanged += _localizedDisplay.RefreshDisplayText;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		if (BasicManager<DifficultyManager>.IsInstanceValid)
		{
			BasicManager<DifficultyManager>.instance.DifficultyChanged -= _localizedDisplay.RefreshDisplayText;
		}
	}
}
