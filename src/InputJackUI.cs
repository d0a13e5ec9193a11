/// <summary>
/// Exposes the base Jack as an InputJack, or null for other jacks.
/// </summary>
public class InputJackUI : JackUI
{
	public InputJack InputJack()
	{
		return Jack as InputJack;
	}
}
