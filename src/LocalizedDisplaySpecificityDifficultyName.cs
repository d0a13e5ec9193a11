/// <summary>
/// Keys the linked display's name text to the current difficulty's list index and refreshes that
/// text whenever the difficulty changes.
/// </summary>
public class LocalizedDisplaySpecificityDifficultyName : LocalizedDisplaySpecificity
{
	/// <summary>
	/// With the current configuration second in the list, the ID is name-difficulty-1.
	/// </summary>
	public override string SpecificLocalizedStringID => "name-difficulty-" + BasicManager<DifficultyManager>.instance.DifficultyConfigurations.IndexOf(BasicManager<DifficultyManager>.instance.CurrentDifficultyConfiguration);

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
