using UnityEngine;

/// <summary>
/// Fires the hook when the referenced module's wiring changes. Start adds the first listener, and
/// later enables and disables add or remove it when the module resolves.
/// </summary>
public class HookActionOnModuleWiringChange : Hook
{
	public Basic moduleReference;

	private bool started;

	/// <summary>
	/// Resolves the module directly or through an IObjectReference, and returns null with a warning
	/// if neither applies.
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

	public override void Start()
	{
		base.Start();
		GetModule().ModuleWiring.wiringChanged.AddListener(Trigger);
		started = true;
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		// The module is resolved again on each call, so a reference that now resolves differently
		// is subscribed on the new module.
		if (started && GetModule() != null)
		{
			GetModule().ModuleWiring.wiringChanged.AddListener(Trigger);
		}
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		if (GetModule() != null)
		{
			GetModule().ModuleWiring.wiringChanged.RemoveListener(Trigger);
		}
	}
}
