/// <summary>
/// Randomizes the jack color of the boon held by the queued element, and does nothing when no boon
/// is set.
/// </summary>
public class ActionElementSequenceJackColorMutation:ActionElementSequence
{
	public BoonJackColorMutation CurrentBoon()
	{
		return (ActionElement as ActionElementJackColorMutation).currentBoon;
	}
	public override void Start()
	{
		base.Start();
		
		name = "Current Mutation";
	}
	public Jack Jack()
	{
		// Returns the Jack only when the boon's carrier is a status effect attached to a Jack;
		// otherwise it returns null.
		if (CurrentBoon().Carrier() is StatusEffect { AttachedTo: not null } effect && effect.AttachedTo is Jack jack)
		{
			return jack;
		}

		return null;
	}
	protected override System.Collections.IEnumerator Content()
	{
		CurrentBoon()?.RandomizeJackColor();

		yield return null;
	}
}
