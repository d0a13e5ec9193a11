/*
 * Screen half that publishes the last instance to wake as its static instance.
 */
using UnityEngine;

public class SettingsScreen : ScreenHalf
{
	public static SettingsScreen instance;

	public override void Awake()
	{
		base.Awake();
		instance = this;
	}
}
