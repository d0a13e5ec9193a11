/*
 * Button specificity that opens the inspector-set _link after the button's own click handling.
 */
using UnityEngine;

public class UIButtonSpecificityLink : UIButtonSpecificity
{
	[SerializeField] private string _link;
	
	public override void Click()
	{
		base.Click();
		Application.OpenURL(_link);
	}
}
