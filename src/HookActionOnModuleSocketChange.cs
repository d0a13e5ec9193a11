using UnityEngine;

/// <summary>
/// Fires the hook whenever the referenced module moves to another socket. The subscription to the
/// module's socket-change event follows the enabled state.
/// </summary>
public class HookActionOnModuleSocketChange : Hook
{
	public Basic moduleReference;

	/// <summary>
	/// Returns the field itself if it is a Module, or whatever an IObjectReference resolves to,
	/// cast to Module, which gives null when it is not a Module. Anything else logs a warning and
	/// returns null.
	/// </summary>
	public Module GetModule()
	{
		if (moduleReference is Module result)
		{
			return result;
		}
		if (moduleReference is IObjectReference objectReference)
		{
			return objectReference.GetReference() as Module;
		}
		Debug.LogWarning("[HookActionOnModuleCreation] Has no Module reference");
		return null;
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		GetModule().SocketPlacement.ChangedSocket += OnModuleSocketChange;
	}

	/// <summary>
	/// The old and new sockets and the sound flag are ignored; only the fact of the change matters.
	/// </summary>
	private void OnModuleSocketChange(SocketModule oldSocket, SocketModule newSocket, bool playSoundAndAnimations)
	{
		Trigger();
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		GetModule().SocketPlacement.ChangedSocket -= OnModuleSocketChange;
	}
}
