/// <summary>
/// Keeps the linked localized display visible only while a salvaged module exists, rechecking on
/// each game phase change and unsubscribing on destroy.
/// </summary>
public class SelectionScreenHeadingSalvagedModule : LocalizedDisplaySpecificity
{
	public override bool IsVisible()
	{
		return ModuleSalvageManager.HasSalvagedModule;
	}

	public override void Start()
	{
		base.Start();
		BasicManager<Game>.instance.GamePhaseChanged += _localizedDisplay.RefreshVisibility;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		if (BasicManager<Game>.IsInstanceValid)
		{
			BasicManager<Game>.instance.GamePhaseChanged -= _localizedDisplay.RefreshVisibility;
		}
	}
}
