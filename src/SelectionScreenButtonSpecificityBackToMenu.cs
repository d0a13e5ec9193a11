/// <summary>
/// Runs the base click, then returns character selection to the menu.
/// </summary>
public class SelectionScreenButtonSpecificityBackToMenu : UIButtonSpecificity
{
	public override void Click()
	{
		base.Click();
		BasicManager<PlayerCharacterSelectionManager>.instance.BackToMenu();
	}
}
