using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Fires the base hook with the wound sequence each time a character is wounded while the component
/// is enabled.
/// </summary>
public class HookActionOnWound : Hook
{
	protected override void OnEnable()
	{
		base.OnEnable();
		BasicManager<HookManager>.instance.onCharacterWound.AddListener(Trigger);
	}

	public void Trigger(ActionElementSequenceWound woundSequence)
	{
		base.Trigger(woundSequence);
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		BasicManager<HookManager>.instance.onCharacterWound.RemoveListener(Trigger);
	}
}
