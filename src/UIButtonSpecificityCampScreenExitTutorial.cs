/// <summary>
/// Visible only when the tutorial manager exists and reports the vending machine opened.
/// </summary>
public class UIButtonSpecificityCampScreenExitTutorial : UIButtonSpecificity
{
	public override bool IsVisible()
	{
		return BasicManager<TutorialManager>.IsInstanceValid && BasicManager<TutorialManager>.instance.HasOpenedVendingMachine;
	}

	public void OnEnable()
	{
		_uiButton.Refresh();
	}
}
